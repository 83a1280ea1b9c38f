using UnityEngine;

/// <summary>
/// An enemy's gun: ammo, fire rate, damage, recoil and the point bullets leave from.
/// </summary>
public class WeaponInfo : MonoBehaviour
{
    [HideInInspector] public GameObject GunUser;
    public bool Setreload;
    [HideInInspector] public float nextFire;
    public int AmmoLeft = 30;
    public float fireRate = 0.2f;
    public float Damage = 10;
    public float recoilAmount = 0.05f;
    [HideInInspector] public float currentRecoilZPos;
    [HideInInspector] public float currentRecoilZPosV;
    public float recoilRecoverTime = 0.2f;
    [HideInInspector] public float XRotation;
    [HideInInspector] public float YRotation;
    /// <summary>
    /// Degrees a shot may leave its aim each way.
    /// </summary>
    public float spread = 2;
    public Transform bulletspawn;
    public AudioClip gunShot;
    public AudioClip EmptyShot;

    /// <summary>
    /// Tilts the bullet spawn by a random spread for the next shot.
    /// </summary>
    public void BulletSpray()
    {
        XRotation = Random.Range(-spread, spread);
        YRotation = Random.Range(-spread, spread);
        bulletspawn.localEulerAngles = new Vector3(XRotation, YRotation, 0);
    }
}

/*
 * Runs an enemy shooter: Attack sets the Animator's fire state and starts a per-frame coroutine
 * that, while IsFire stays true, turns the body toward the player and fires on a fixed interval.
 * Each shot re-aims the spawn point with random spread, spawns a timed bullet object, and casts a
 * ray to decide hits and apply damage through Hitmark. Death runs once, stops firing, updates
 * GameController state and raises Die for listeners.
 */
using System.Collections;
using UnityEngine;
using Belderix;

public class GangsterGunner : MonoBehaviour
{
    #region Params
    Animator anim;

    [Range(0, 1)]
    [SerializeField]
    private int TypeIndex;
    [SerializeField]
    private Transform target;
    
    [SerializeField]
    private float turnSpeed = 5f;

    [SerializeField]
    private bool IsFire;
    [SerializeField]
    private LayerMask hitMask;

    [SerializeField]
    private float fireRate;
    [SerializeField]
    private float spreadRange;
    [SerializeField]
    private float destroyTime = 2f;

    [SerializeField]
    private GameObject bullet;
    [SerializeField]
    private GameObject hitEffect;
    [SerializeField]
    private GameObject missEffect;
    [SerializeField]
    private Transform bulletspawn;


    [SerializeField]
    private AudioClip fireSound;
    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private float damage = 2f;
    /// <summary>
    /// Earliest Time.time for the next shot; starting at 0 lets the first call fire at once.
    /// </summary>
    private float tempTime = 0f;

    private Ray ray;
    private RaycastHit hit;

    /// <summary>
    /// Base aim angles for the spawn point, kept apart so spread is added to them instead of piling
    /// up from shot to shot.
    /// </summary>
    private Vector3 bulletRotation;

    #endregion
    private void Start()
    {
        bulletRotation = bulletspawn.localEulerAngles;

        // Attack uses anim, so it needs Start to have run first.
        target = GameController.Instance.mainPlayer.transform;

        anim = GetComponent<Animator>();
    }

    public void Attack(bool value) {

        IsFire = value;

        anim.SetInteger("Type",TypeIndex);
        anim.SetBool("Fire", value);

        // With false the coroutine still starts, but its loop exits at once.
        StartCoroutine(AttackUpdate());
    }

    IEnumerator AttackUpdate()
    {
        while (IsFire) {
            
            MyRotation();

            Fire();

            yield return new WaitForEndOfFrame();
        }
        StopCoroutine("AttackUpdate");
    }

    private void MyRotation() {
        if (target != null) {
            Vector3 direction = (target.position - transform.position);
            // Zeroing y keeps the turn to yaw only.
            direction.y = 0;
            Quaternion lookRotation = Quaternion.LookRotation(direction);

            // With turnSpeed 5 and deltaTime 0.02, each frame covers 10% of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, turnSpeed * Time.deltaTime);
        }
    }

    private void Fire()
    {
        // With fireRate 0.2 and a shot at t=3.0, nothing fires until Time.time passes 3.2.
        if (Time.time > tempTime)
        {
            BulletSpread();
            tempTime = Time.time + fireRate;
            GameObject firedBullet = Instantiate(bullet, bulletspawn.position, bulletspawn.rotation);
            
            Destroy(firedBullet,destroyTime);

            // Hits are decided by this ray from the spread-adjusted spawn point, up to 1000 units
            // against hitMask.
            ray = new Ray(bulletspawn.position, bulletspawn.forward);
            audioSource.PlayOneShot(fireSound);
            if (Physics.Raycast(ray, out hit,1000, hitMask)) {
                print("Enemy Hit :" +hit.collider.name);
                if (hit.collider.gameObject.GetComponent<Hitmark>())
                {
                    GameObject effect = Instantiate(hitEffect, hit.point, transform.rotation);
                    Destroy(effect, destroyTime);

                    hit.collider.gameObject.GetComponent<Hitmark>().ApplyDamage(damage);
                }
                else
                {
                    print("MissEffect :" + hit.collider.gameObject.name);
                }
            }

        }
    }

    private void BulletSpread()
    {
        //Bullet spread range
        if (target != null) {
            // Aims one unit above the target's pivot, along its up axis.
            bulletspawn.LookAt(target.position + target.up);
            bulletRotation = bulletspawn.transform.localEulerAngles;
        }
        Vector3 spread = Vector3.zero;
        // Each shot gets fresh offsets, e.g. spreadRange 2 gives up to ±2 degrees of pitch and
        // yaw; with no target the last base angles are reused.
        spread.x = Random.Range(-spreadRange, spreadRange);
        spread.y = Random.Range(-spreadRange, spreadRange);
        bulletspawn.transform.localEulerAngles = bulletRotation + spread;
    }

    public delegate void Gunner();

    public event Gunner Die;

    private bool IsDead;
    private void Death()
    {
        // Guard so the kill is counted and Die raised only once.
        if (IsDead)
            return;
        IsDead = true;

        anim.SetTrigger("Death");
        Attack(false);

        GameController.Instance.IsAlertEnemy = true;
        GameController.Instance.missionHandler.EnemyKilled();

        if (Die != null)
        {
            Die();
        }
    }
}

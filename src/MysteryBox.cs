/*
 * A crate that opens once when the player touches it or OpenBox is called. It plays the Open
 * animation, pops the prize model in and, two seconds after opening, saves Collected under
 * uniqueId and hides itself. Boxes outside gameplay are destroyed at start if already collected.
 */
using UnityEngine;
using System.Collections;

public class MysteryBox : MonoBehaviour
{

    /// <summary>
    /// Values count on from M4A1 = 2, so Scar is 3 and xp is 23.
    /// </summary>
    public enum Prize { AWP = 1, M4A1 = 2, Scar, Russian_AR, Galil, Ak_47, Famas_F1, MP5, Benelli_Shotgun, helmet, bag, vest, energyDrink, mask1, mask2, mask3, mask4, mask5, mask6, mask7, cash, gold, xp }
    public enum CrateType { Crate1 = 0, Crate2 = 1, Crate3 = 2, Crate4 = 3 }

    public Prize prize;
    public CrateType crateType;
    [SerializeField] public GameObject prizeModel;
    [SerializeField] public Sprite prizeSprite;
    [SerializeField] public string description;
    public string uniqueId;
    [Tooltip("Check this true if your you want to use it on gameplay")]
    public bool isInGameplay;

    Animator animator;
    bool rewardReceived;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        if (prizeModel)
        {
            prizeModel.SetActive(false);
        }

        // Boxes with isInGameplay still save Collected but ignore it here, so they return on each
        // load; boxes sharing a uniqueId share one collected state.
        if (!isInGameplay)
            if (PlayerPrefs.GetString(uniqueId, "Not Collected") == "Collected")
                Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && !rewardReceived)
        {
            rewardReceived = true;
            StartCoroutine(OpenMysteryBox());
        }
    }
    /// <summary>
    /// Like the trigger path, this sets rewardReceived, so a later trigger contact does not open
    /// the box a second time.
    /// </summary>
    public void OpenBox()
    {
        rewardReceived = true;
        StartCoroutine(OpenMysteryBox());
    }



    IEnumerator OpenMysteryBox()
    {
        animator.SetTrigger("Open");
        yield return new WaitForSeconds(1);
        // prizeModel is used here without the null check Start makes, so an openable box needs
        // one.
        prizeModel.transform.localScale = Vector3.zero;
        prizeModel.SetActive(true);
        LeanTween.scale(prizeModel, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
        RewardUser();
        yield return new WaitForSeconds(1);
        PlayerPrefs.SetString(uniqueId, "Collected");
        gameObject.SetActive(false);
    }

    void RewardUser()
    {
    }


}

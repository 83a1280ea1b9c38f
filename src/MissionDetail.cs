/*
 * Renders one mission card from a serialized Mission record, comparing its number with the saved
 * unlocked-mission count to set lock state, highlight and scale. Cards numbered below that count
 * also animate a fill bar in a coroutine. Clicking an unlocked card stores it as the selected
 * mission and then hands off to MissionSelection.
 */
using UnityEngine;
using UnityEngine.UI;
using Belderix.Enum;

public class MissionDetail : MonoBehaviour
{
    [SerializeField]
    Mission mission;

    [SerializeField]
    Image filler;

    [SerializeField]
    Image Selector;

    [SerializeField]
    Sprite selected;
    [SerializeField]
    Sprite unSelected;

    [Header("...............Detail............")]
    [SerializeField]
    Text titleText;

    [SerializeField]
    Text detailText;
    [SerializeField]
    Text cashText;
    [SerializeField]
    Text xpText;
    [SerializeField]
    Text enemyText;
    [SerializeField]
    Text timeText;
    [SerializeField]
    Image lockImage;

    [SerializeField, Range(1,10)]
    float fillSpeed = 1;

    private void OnEnable()
    {
        var unlockedMission = Generic.Instance.gameData.UnlockedMission;
        // A mission counts as unlocked when its number is at most the saved count, so with
        // UnlockedMission 3, missions 1 to 3 unlock and 4 stays locked.
        mission.IsUnLocked = unlockedMission >= mission.No ? true : false;

        titleText.text = mission.Title + " " + mission.No.ToString();
        detailText.text = mission.Detail;
        cashText.text = mission.Cash.ToString();
        xpText.text = mission.Xp.ToString();
        enemyText.text = mission.Enemy.ToString();
        System.TimeSpan t = System.TimeSpan.FromSeconds(mission.Time);
        // Only the minutes and seconds parts are shown, so a Time of 300 gives 05:00.
        timeText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        lockImage.gameObject.SetActive(!mission.IsUnLocked);
        // Only the card whose number equals the unlocked count gets the selected sprite and full
        // scale, and every other card shrinks to 0.85.
        Selector.sprite = unlockedMission == mission.No? selected : unSelected;
        transform.localScale = unlockedMission == mission.No? Vector3.one : new Vector3(0.85f, 0.85f, 0.85f);
        GetComponent<Button>().interactable = mission.IsUnLocked;

        // The fill animation runs only for cards numbered strictly below the unlocked count.
        if (filler != null && unlockedMission > mission.No)
        {
            StopCoroutine(Filler());
            StartCoroutine(Filler());
        }
    }

    System.Collections.IEnumerator Filler()
    {
        filler.fillAmount = 0;
        // The delay grows with the mission number, which staggers the bars: mission 3 at fillSpeed
        // 1 waits 2 seconds, and then each bar fills in 1/fillSpeed seconds.
        yield return new WaitForSeconds((mission.No - 1) / fillSpeed);
        var fillAmount = 0f;
        while (fillAmount < 1)
        {
            fillAmount += Time.deltaTime * fillSpeed;
            filler.fillAmount = fillAmount;
            yield return new WaitForEndOfFrame();
        }
        StopCoroutine("Filler");
    }

    public void OnMissionClick()
    {
        if (mission.IsUnLocked)
        {
            // SelectedMission must be set before the hand-off, because MissionSelection reads its
            // Gun to decide whether to show the purchase dialog.
            Generic.Instance.gameData.SelectedMission = mission;
            MissionSelection.Instance.OnMissionClick();
        }
    }

    [System.Serializable]
    public class Mission
    {
        [Range(1,22)]
        public int No = 1;

        public string Title = "Mission";

        public string Detail;

        public int Cash = 500;
        public int Xp = 100;
        public int Enemy = 5;
        public double Time = 300;

        public InventoryType Gun = InventoryType.Pistol;

        public bool IsUnLocked;
    }
}

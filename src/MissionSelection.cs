/*
 * Drives the mission-selection screen. On enable it registers itself as the shared Instance and
 * scrolls the list toward the highest unlocked mission. It also fills a detail panel for a chosen
 * mission. A card click loads gameplay only when the selected mission's gun has no unpurchased
 * inventory entry; otherwise it opens the purchase dialog.
 */
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.UI;

public class MissionSelection : MonoBehaviour
{
    /// <summary>
    /// This is assigned in OnEnable, so MissionDetail clicks reach it only after this screen has
    /// been enabled at least once.
    /// </summary>
    public static MissionSelection Instance;

    [SerializeField]
    CustomPurchase purchaseDailogBox;

    [SerializeField]
    ScrollRect scrollBar;

    [Header("...............Detail BOX............")]

    [SerializeField]
    GameObject parentDailog;

    [SerializeField]
    Text titleText;

    [SerializeField]
    Text detailText;

    [SerializeField]
    Text missionNoText;

    [SerializeField]
    Text cashText;

    [SerializeField]
    Text xpText;

    [SerializeField]
    Text enemyText;

    [SerializeField]
    Text gunText;

    [SerializeField]
    Text timeText;

    [SerializeField]
    Button playButton;
    [SerializeField]
    Button lockButton;

    void OnEnable()
    {
        Instance = this;
        SetSliderValue();
    }

    void SetSliderValue()
    {
        // The scroll position steps 0.055 per mission, so an unlocked count of 3 gives 0.11.
        print("Value :" + (scrollBar.horizontalNormalizedPosition = (Generic.Instance.gameData.UnlockedMission - 1) * 0.055f));
    }

    public void OnMissionClick()
    {
        // Reading IsPurchasePopup has a side effect: when it returns true it has already opened
        // the purchase dialog.
        if(!IsPurchasePopup)
        {
            LoadGamePlay();
        }
    }
    public void LoadGamePlay()
    {
        // Any open purchase dialog is hidden before the loading screen starts.
        purchaseDailogBox.gameObject.SetActive(false);

        MainMenuController.Instance.OnLoadingButtonClick();
        MainMenuController.Instance.weaponTutorial.TutorialCompleted();
    }
    
    bool IsPurchasePopup 
    {
        get 
        {
            // Details are looked up by the gun of the mission most recently stored in
            // SelectedMission. A null result counts as no purchase needed.
            Details details = Generic.Instance.ivDetail.getCurrentDetail(Generic.Instance.gameData.SelectedMission.Gun);

            if (details!=null && !details.purchased)
            {
                purchaseDailogBox.Show(details);
                return true;
            }

            return false;
        }
    }

    public void HideDailogBox()
    {
        if(parentDailog.activeInHierarchy)
        {
            parentDailog.SetActive(false);
        }
    }

    public void ShowDetail(MissionDetail.Mission mission)
    {
        titleText.text = mission.Title;
        detailText.text = mission.Detail;
        missionNoText.text = mission.No.ToString("00");
        cashText.text = mission.Cash.ToString();
        xpText.text = mission.Xp.ToString();
        enemyText.text = mission.Enemy.ToString();
        gunText.text = mission.Gun.ToString();
        System.TimeSpan t = System.TimeSpan.FromSeconds(mission.Time);
        timeText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

        playButton.gameObject.SetActive(mission.IsUnLocked);
        lockButton.gameObject.SetActive(!mission.IsUnLocked);
        parentDailog.SetActive(true);
        // The shown mission also becomes the selected mission, so a later play click checks this
        // mission's gun.
        Generic.Instance.gameData.SelectedMission = mission;
    }
}

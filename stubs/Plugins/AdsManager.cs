// Stand-in for the ads and analytics service. Made in the main menu and kept across scene loads.
// Events go to the log; a rewarded video answers as one watched to its end; the remove-ads
// purchase is never paid, so nothing is granted.
using UnityEngine;
using UnityEngine.SceneManagement;

public enum RewardType { Cash, InventoryItem }
public enum RewardVideoResults { Completed, Skipped, Failed }

public class AdsManager : MonoBehaviour
{
    public delegate void RewardedVideoCallBack(RewardVideoResults result, RewardType type, int value);
    public event RewardedVideoCallBack OnRewardedVideoCallBack;

    public bool isBannerShowing;

    static AdsManager _instance;
    public static AdsManager Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<AdsManager>();
            return _instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    static void Log(string text) { print("[Ads] " + text); }

    public void ShowAdmobBannerTop() { isBannerShowing = true; Log("banner top"); }
    public void ShowAdmobBannerBottom() { isBannerShowing = true; Log("banner bottom"); }
    public void SetCanvas(GameObject canvas) { Log("canvas " + canvas.name); }
    public void SetCustomScreen(string screen) { Log("screen " + screen); }
    public void SetEvent(string name) { Log("event " + name); }
    public void SetEventWithParam(string name, string param, int value) { Log("event " + name + " " + param + " " + value); }
    public void SetCustomEvent(int missionNo, string name) { Log("event " + name + " " + missionNo); }
    public void SetLevelStartEvent(int missionNo) { Log("level start " + missionNo); }
    public void SetLevelCash(int missionNo, int cash) { Log("level cash " + missionNo + " " + cash); }
    public void SetWeaponPick(int missionNo, string weapon) { Log("weapon pick " + missionNo + " " + weapon); }
    public void SetLevelFailedProblem(int missionNo, string problem) { Log("level failed " + missionNo + " " + problem); }
    public void OnGameComplete() { Log("game complete"); }
    public void OnGameFail() { Log("game fail"); }
    public void OnReplayButton() { Log("replay"); }
    public void OnHomeButton() { Log("home"); }

    /// <summary>A purchase: nothing is paid here, so nothing is granted.</summary>
    public void ShowRemoveAdsPopUp() { Log("remove ads offer: not purchased"); }

    public void ShowRewardedVideo(RewardType type, int value)
    {
        Log("rewarded video " + type + " " + value);
        if (OnRewardedVideoCallBack != null) OnRewardedVideoCallBack(RewardVideoResults.Completed, type, value);
    }

    public void LoadScene(string sceneName) { SceneManager.LoadScene(sceneName); }
}

/*
 * Sets up and ends one mission run. Awake maps the chosen game type and mission number to one of
 * the serialized mission handlers and logs a start event. Start activates that handler, plays
 * music and shows the top banner. StartGame then starts the tutorial or asks the inventory for
 * required purchases. Only the first of OnMissionFailed and OnMissionCompleted takes effect: it
 * pauses input, records kills and survival time and, after a short delay, shows the result screen.
 */
using System.Collections;
using System.Collections.Generic;
using Belderix.Inventory;
using Belderix.Missions;
using UnityEngine;

namespace Belderix
{
    public class GameController : MonoBehaviour
    {
        public delegate void Wave(int index);
        public static event Wave WaveIndex;

        /// <summary>
        /// With no handler attached, this does nothing.
        /// </summary>
        public void OnWaveIndex(int index)
        {
            if (WaveIndex != null)
            {
                WaveIndex(index);
            }
        }

        private static GameController _instance;

        [HideInInspector] public Belderix.Inventory.PlayerInventoryAction ivAction;
        internal bool IsAlertEnemy;
        [HideInInspector] public bool IsPaused;
        /// <summary>
        /// Main Character
        /// </summary>
        public GameObject mainPlayer;
        public GameObject mainCamera;
        public GameBox gameBox;
        /// <summary>
        /// Inventory
        /// </summary>
        public Belderix.Enum.InventoryType iv_Type = Belderix.Enum.InventoryType.None;
        Belderix.Enum.GameType gameType;
        public bool testGame;

        public float startTime;
        internal bool IsGameEnd;

        [SerializeField] GoingToDie goingToDie;

        /// <summary>
        /// Only Sniper reads as true; assigning false stores Assault, replacing any other game
        /// type.
        /// </summary>
        public bool IsSniperMission
        {
            get { return gameType == Belderix.Enum.GameType.Sniper ? true : false; }
            set { gameType = value ? Belderix.Enum.GameType.Sniper : Belderix.Enum.GameType.Assault; }
        }

        /// <summary>
        /// Only missions 1 and 21 can report an unfinished tutorial, each from its own PlayerPrefs
        /// key; every other mission reads as completed. Setting true writes the key for mission 1
        /// or 21, and setting false writes nothing.
        /// </summary>
        public bool IsTutorialCompleted
        {
            get
            {
                if ((missionNo == 1 && PlayerPrefs.GetInt("SniperTutorial", 0) == 0) || (missionNo == 21 && PlayerPrefs.GetInt("AssualtTutorial", 0) == 0))
                    return false;

                return true;
            }
            set
            {
                if (value)
                {
                    if (missionNo == 1)
                    {
                        PlayerPrefs.SetInt("SniperTutorial", 1);
                    }
                    else if (missionNo == 21)
                    {
                        PlayerPrefs.SetInt("AssualtTutorial", 1);
                    }
                }
            }
        }

        [HeaderAttribute("--------Missions-------")]
        [SerializeField] List<MissionHandler> missions;
        internal MissionHandler missionHandler;

        [HideInInspector]
        public bool IsHeliMissionCompleted { get { return true; }
            set { PlayerPrefs.SetInt("StartHeliMission", (value == false) ? 0 : 1); }
        }

        internal InputControl inputControl;
        internal GamePlayUI gameplayUI;
        internal GameTutorial gameTutorial;
        internal Greyman.OffScreenIndicator offScreenIndicator;

        public static GameController Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<GameController>();
                }
                return _instance;
            }
        }

        public int missionNo = 1;
        private void Awake()
        {
            IsAlertEnemy = false;

            startTime = Time.time;
            gameType = Generic.Instance.gameData.gameType;
            missionNo = Generic.Instance.gameData.SelectedMission.No;
            // Sniper numbers are shifted by 20 to share one list: assault 3 uses missions[2],
            // while sniper 3 becomes 23 and uses missions[22], so the list must reach every index
            // a selected mission can map to.
            missionNo = IsSniperMission ? missionNo + 20 : missionNo;

            missionHandler = missions[missionNo - 1];
            missionHandler.SetPlayer(mainPlayer.transform, mainCamera.transform);
            // Through that setter, a nonzero Tutorial key marks the tutorial key as done for
            // mission 1 or 21, and zero leaves it untouched.
            IsTutorialCompleted = PlayerPrefs.GetInt("Tutorial", 0) == 0 ? false : true;
            IsHeliMissionCompleted = (PlayerPrefs.GetInt("StartHeliMission", 0) == 0) ? false : true;
            startTime = Time.time;
            // Undoes the shift for analytics: 23 is logged as 3 with Start_Sniper.
            int no = missionNo > 20 ? missionNo - 20 : missionNo;
            AdsManager.Instance.SetCustomEvent(no, missionNo > 20 ? "Start_Sniper" : "Start_Assulat");
        }

        void Start()
        {
            missionHandler.gameObject.SetActive(true);
            missionHandler.StartGame();
            SoundController.Instance.PlayMusic(SoundController.SoundType.GamePlay);

            AdsManager.Instance.SetLevelStartEvent(Generic.Instance.gameData.SelectedMission.No);
            AdsManager.Instance.ShowAdmobBannerTop();
            Invoke("CheckBanner", 3);
        }

        void CheckBanner()
        {
            AdsManager.Instance.ShowAdmobBannerTop();
        }

        IEnumerator HideBannerForefully() // sometime banner take time to hide
        {
            if (AdsManager.Instance)
            {
                // Repeats the top-banner call every 0.25 s while isBannerShowing stays true, and
                // ends at once without an AdsManager.
                while (AdsManager.Instance.isBannerShowing)
                {
                    AdsManager.Instance.ShowAdmobBannerTop();
                    yield return new WaitForSeconds(0.25f);
                    print("Banner Hiding");
                }
                print("Banner Hided");
            }
        }

        public void OnMissionFailed()
        {
            // IsGameEnd latches on the first end call, so any later failure or completion in this
            // run is ignored.
            if (IsGameEnd)
                return;

            IsGameEnd = true;
            StartCoroutine(MissionOver(false));
        }

        public void OnMissionCompleted()
        {
            if (IsGameEnd)
                return;

            IsGameEnd = true;
            StartCoroutine(MissionOver(true));                
        }

        public void WaitForMissionEnd()
        {
            // Shows goingToDie only while the mission is running and it is not already shown.
            if(!IsGameEnd && !goingToDie.gameObject.activeInHierarchy)            
                goingToDie.gameObject.SetActive(true);            
        }

        IEnumerator MissionOver(bool isComplete)
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowAdmobBannerBottom();
            }
            // inputControl and gameplayUI are used here and in StartGame without null checks, so
            // they must be assigned first.
            inputControl.ControlsPaused();
            gameplayUI.ActiveUI(GamePlayUI.Type.Intro);
            Generic.Instance.gameData.UpdateStatistics(Statistics.Type.EnemyKill, missionHandler.KillCount);
            // Whole seconds since startTime: 95.8 s counts as 95.
            Generic.Instance.gameData.UpdateStatistics(Statistics.Type.SurvivalTime, (int)(Time.time - startTime));
            yield return new WaitForSeconds(isComplete ? 1 : 1.5f);
            if (isComplete)
            {               
                gameplayUI.ActiveUI(GamePlayUI.Type.MissionComplete);

                // After a completion the remove-ads pop-up shows on shifted numbers divisible by
                // 3, such as 3 or 24; after a failure it shows on any number above 3, which covers
                // every sniper mission.
                if(missionNo%3 == 0)
                    AdsManager.Instance.ShowRemoveAdsPopUp();
            }
            else
            {
                gameplayUI.ActiveUI(GamePlayUI.Type.MissionFail);
                if(missionNo>3)
                    AdsManager.Instance.ShowRemoveAdsPopUp();
            }
            StopCoroutine("MissionOver");
        }


        public void StartGame()
        {           
            gameplayUI.ActiveUI(GamePlayUI.Type.Player);
            if (!IsTutorialCompleted)
            {
                gameTutorial.StartTutorial();
            }
            else
            {
                InventorySystem.Instance.PurchaseRequired();
            }
        }

        public void TutorialCompleted(GameTutorial.StepType type)
        {
            // Only forwarded while the tutorial is unfinished.
            if (!IsTutorialCompleted)
            {
                gameTutorial.CompleteStep(type);
            }
        }
    }
}

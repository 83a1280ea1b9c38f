/*
 * Runs the mission-success screen. When the object is enabled it wires its three buttons, starts
 * two coroutines and signals ads and sound. SetDetail records the completion, then counts enemies,
 * XP, cash and a bonus up one after another through the shared minNumber/maxNumber/showText
 * fields, which AnimatedData sets and IsNumberCompleted advances once per frame, so only one count
 * runs at a time. ObjectAnimation reveals the listed objects in sequence. The double-reward button
 * opens the shared GameBox dialog, and a completed rewarded video raises the cash shown.
 * Time.timeScale is set to 0 at the end and back to 1 by the home and replay buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Belderix.Achievements;
namespace Belderix.GamePlay {
    public class MissionCompleted : MonoBehaviour {

        [SerializeField]
        Button homeButton;
        [SerializeField]
        Button replayButton;
        [SerializeField]
        Button doubleReward;

        [SerializeField]
        Animator stars;

        [Header(".....Detail.........")]
        [SerializeField]
        Text missionNO;
        [SerializeField]
        Text missionDetail, totalEnemies;
        [SerializeField]
        Text xp, cash, bonusCash, time, completionTime;

        /// <summary>
        /// Inspector entry for the reveal sequence: name only labels the entry, and timeDelay is
        /// the wait before Obj is shown.
        /// </summary>
        [Serializable]
        public class AnimatedObject {
            [SerializeField]
            string name;
            public GameObject Obj;
            public float timeDelay;
        };

        [SerializeField]
        List<AnimatedObject> animatedList;
        /// <summary>
        /// Set in SetDetail and read by the double-reward handlers, so those handlers rely on
        /// SetDetail having run first.
        /// </summary>
        MissionDetail.Mission currentMission;

        /// <summary>
        /// State of the single running count-up: current value, target and the Text it writes to.
        /// AnimatedData resets all three, so starting a new count replaces the previous one.
        /// </summary>
        float minNumber;
        float maxNumber = 10;
        Text showText;

        private void OnEnable() {
            if (homeButton) {
                homeButton.onClick.AddListener(() => {
                    OnHomeButtonClick();
                });
            }
            if (replayButton) {
                replayButton.onClick.AddListener(() => {
                    OnReplayButtonClick();
                });
            }

            if (doubleReward) {
                doubleReward.onClick.AddListener(() => {
                    OnDoubleRewardClick();
                });
            }

            // Both coroutines run side by side: the objects are revealed while SetDetail is
            // counting.
            StopCoroutine(SetDetail());
            StartCoroutine(SetDetail());
            StartCoroutine(ObjectAnimation());

            AdsManager.Instance.OnGameComplete();
            SoundController.Instance.PlayMusic(SoundController.SoundType.MissionSuccess);
        }

        /// <summary>
        /// Hides every listed object first, then shows them one by one. Each delay is counted from
        /// the previous reveal, so delays of 0.5 and 1 show the second object 1.5 s after the
        /// start. WaitForSeconds uses scaled time, so once SetDetail sets timeScale to 0 any
        /// pending reveal waits.
        /// </summary>
        IEnumerator ObjectAnimation() {
            foreach (var obj in animatedList) {
                obj.Obj.SetActive(false);
            }

            foreach (var obj in animatedList) {
                yield return new WaitForSeconds(obj.timeDelay);
                obj.Obj.SetActive(true);
            }

            yield return null;
            StopCoroutine(ObjectAnimation());
        }

        IEnumerator SetDetail() {
            // The achievement update and the completion record happen before anything is
            // displayed, so they are stored even if the screen is closed during the animation.
            AchievementsManager.Instance.UpdateAchievements(Achievements.Type.Survive);
            currentMission = Generic.Instance.gameData.SelectedMission;
            Generic.Instance.gameData.MissionCompleted(currentMission.No,GameController.Instance.IsSniperMission);

            // "00" pads to two digits: mission 7 shows "07".
            missionNO.text = currentMission.No.ToString("00");
            missionDetail.text = currentMission.Detail;
            AdsManager.Instance.SetCustomEvent(currentMission.No, (GameController.Instance.IsSniperMission) ? "Completed_Sniper" : "Completed_Assualt");
            yield return new WaitForSeconds(2);
            
            AnimatedData(totalEnemies, 0, currentMission.Enemy);
            // WaitUntil reads the property once per frame and each read advances the count, so
            // this condition both drives the animation and waits for it.
            yield return new WaitUntil(() => IsNumberCompleted);

            AnimatedData(xp, 0, currentMission.Xp);            
            yield return new WaitUntil(() => IsNumberCompleted);


            // Minutes and Seconds drop whole hours: 125 s shows 02:05, and 3725 s also shows
            // 02:05. Completion time is the game time elapsed since GameController.startTime.
            TimeSpan timeSpan = TimeSpan.FromSeconds(currentMission.Time);
            time.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
            timeSpan = TimeSpan.FromSeconds(Time.time - GameController.Instance.startTime);
            completionTime.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);


            SoundController.Instance.PlaySound(SoundController.SoundType.Coins);
            AnimatedData(cash, 0, currentMission.Cash);            
            yield return new WaitUntil(() => IsNumberCompleted);

            // The bonus is XP plus cash divided by the mission number: XP 300, cash 500 and
            // mission 4 give 800 / 4 = 200.
            float tempBonus = (currentMission.Xp + currentMission.Cash) / currentMission.No;

            AnimatedData(bonusCash, 0, tempBonus);            
            yield return new WaitUntil(() => IsNumberCompleted);
            // Rewards reach Generic only after every count has finished; the cash includes the
            // bonus truncated to int.
            Generic.Instance.Cash = currentMission.Cash + (int)tempBonus;
            Generic.Instance.Xp = currentMission.Xp;
            // Five seconds later the game is paused with timeScale 0; DeActive sets it back to 1
            // when home or replay is pressed.
            yield return new WaitForSeconds(5);

            Time.timeScale = 0;
            StopCoroutine(SetDetail());
        }

        /// <summary>
        /// Starts a new count from _min to _max on the given Text. The count only advances while
        /// something reads IsNumberCompleted.
        /// </summary>
        void AnimatedData(Text text, float _min, float _max) {
            showText = text;
            minNumber = _min;
            maxNumber = _max;
        }


        /// <summary>
        /// Each read adds 700 per second of frame time. At 60 fps that is about 11.7 per frame, so
        /// a target of 2100 takes about 3 s. Formatting with "00" rounds, so 7.6 shows "08". On
        /// reaching the target the text snaps to the exact value and true is returned. A target at
        /// or below the start completes on the first read.
        /// </summary>
        bool IsNumberCompleted {
            get {
                minNumber += Time.deltaTime * 700;
                showText.text = minNumber.ToString("00");
                if (minNumber >= maxNumber) {
                    showText.text = maxNumber.ToString("00");
                    return true;
                }
                return false;
            }
        }


        private void OnReplayButtonClick() {
            DeActive();
            if (AdsManager.Instance) {
                AdsManager.Instance.OnReplayButton();
                AdsManager.Instance.LoadScene("Gameplay");
            }
        }

        private void OnHomeButtonClick() {
            DeActive();
            if (AdsManager.Instance) {
                AdsManager.Instance.OnHomeButton();
                AdsManager.Instance.LoadScene("MainMenu");
            }
        }
        /// <summary>
        /// timeScale must be restored before a scene loads, because it carries across scene loads
        /// and SetDetail leaves it at 0.
        /// </summary>
        void DeActive() {
            Time.timeScale = 1;
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The icon is taken from the first child of the double-reward button, so that child must
        /// carry an Image. The handlers are registered before the box is shown, so its clicks reach
        /// this class.
        /// </summary>
        void OnDoubleRewardClick() {
            GameBox.Parameters _parameters = new GameBox.Parameters {
                Title = "Double Reward",
                TopBar = "Cash",
                Positive = "Yes",
                Negative = "NO",
                Icon = doubleReward.transform.GetChild(0).GetComponent<Image>().sprite,
                Detail = "click on Yes button to Watch video and double your Mission  reward "
            };
            EventRegister(true);
            GameController.Instance.gameBox.Show(_parameters);
            AdsManager.Instance.SetCustomEvent(currentMission.No,"DoubleRewardClick");
        }
        /// <summary>
        /// true subscribes to the GameBox's static events. false unsubscribes and also hides the
        /// shared box, so both the exit button and the No button close it.
        /// </summary>
        void EventRegister(bool value) {
            if (value) {
                GameBox.ExitClick += GameBox_ExitClick;
                GameBox.PositiveClick += GameBox_PositiveClick;
                GameBox.NegativeClick += GameBox_NegativeClick;
            } else {
                GameBox.ExitClick -= GameBox_ExitClick;
                GameBox.PositiveClick -= GameBox_PositiveClick;
                GameBox.NegativeClick -= GameBox_NegativeClick;
                GameController.Instance.gameBox.gameObject.SetActive(value);
            }
        }
        private void GameBox_NegativeClick() {
            EventRegister(false);
        }

        /// <summary>
        /// Only Yes starts the ad. The dialog stays registered until a successful video result
        /// arrives or the box is closed.
        /// </summary>
        private void GameBox_PositiveClick() {            
            
            if (AdsManager.Instance) {
                AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.ShowRewardedVideo(RewardType.Cash, 100);
            }
        }

        /// <summary>
        /// Unsubscribes first so a single video result is handled once. A completed cash reward
        /// closes the dialog, passes the mission cash to Generic.Instance.Cash again and shows
        /// twice the mission cash, so 500 becomes "1000". Any other result leaves the dialog open.
        /// </summary>
        private void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward) {
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            if (_result == RewardVideoResults.Completed && _rewardType == RewardType.Cash) {
                GameBox_NegativeClick();
                Generic.Instance.Cash = currentMission.Cash;
                cash.text = (currentMission.Cash * 2).ToString("00");
                AdsManager.Instance.SetCustomEvent(currentMission.No, "DoubleRewardCompleted");
            }
        }

        private void GameBox_ExitClick() {
            EventRegister(false);
        }

    }
}

/*
 * Runs the mission-failure screen, which follows the same structure as the success screen but
 * grants no rewards. When enabled it wires the home and replay buttons, starts SetDetail and
 * ObjectAnimation, and signals sound and ads. SetDetail shows the mission number and detail,
 * counts the enemy total up through the shared minNumber/maxNumber/showText fields, then shows the
 * allowed and elapsed time. Ten seconds later it sets Time.timeScale to 0, and either button sets
 * it back to 1 before a scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.GamePlay {
    public class MissionFailed : MonoBehaviour {

        [SerializeField]
        Button homeButton;
        [SerializeField]
        Button replayButton;
        [Header(".....Detail.........")]
        [SerializeField]
        Text missionNO;
        [SerializeField]
        Text missionDetail, totalEnemies;
        [SerializeField]
        Text xp,cash,bonusCash,time,completionTime;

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
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            StopCoroutine(SetDetail());
            StartCoroutine(SetDetail());
            StartCoroutine(ObjectAnimation());
            SoundController.Instance.PlayMusic(SoundController.SoundType.MissionFailed);

            AdsManager.Instance.OnGameFail();
        }

        /// <summary>
        /// Hides all listed objects, then shows each after its own delay counted from the previous
        /// reveal, in scaled time.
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

        /// <summary>
        /// The analytics events tag the failure as sniper or assault from GameController and record
        /// the mission number.
        /// </summary>
        IEnumerator SetDetail() {
            MissionDetail.Mission currentMission = Generic.Instance.gameData.SelectedMission;
            missionNO.text = currentMission.No.ToString("00");
            missionDetail.text = currentMission.Detail;
            AdsManager.Instance.SetCustomEvent(currentMission.No, (GameController.Instance.IsSniperMission) ? "Failed_Sniper" : "Failed_Assualt");
            AdsManager.Instance.SetEvent(string.Concat("Game Failed NO :", currentMission.No.ToString()));
            yield return new WaitForSeconds(2);
            
            AnimatedData(totalEnemies, 0, currentMission.Enemy);            
            // Each per-frame read of IsNumberCompleted advances the count until it reaches the
            // enemy total.
            yield return new WaitUntil(() => IsNumberCompleted);

            // Hours are dropped: 3725 s shows 02:05. Completion time is measured from
            // GameController.startTime.
            TimeSpan timeSpan = TimeSpan.FromSeconds(currentMission.Time);
            time.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
            timeSpan = TimeSpan.FromSeconds(Time.time- GameController.Instance.startTime);
            completionTime.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);

            // Time.timeScale stays 0 until DeActive restores it.
            yield return new WaitForSeconds(10);
            Time.timeScale = 0;
            StopCoroutine(SetDetail());
        }

        void AnimatedData(Text text, float _min, float _max) {
            showText = text;
            minNumber = _min;
            maxNumber = _max;
        }


        /// <summary>
        /// Each read adds 300 per second of frame time, which is about 5 per frame at 60 fps, so a
        /// total of 50 enemies takes about 10 frames. On reaching the target the text snaps to the
        /// exact value.
        /// </summary>
        bool IsNumberCompleted {
            get {
                minNumber += Time.deltaTime * 300;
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
        /// Resets timeScale before the scene loads; otherwise the next scene would start paused.
        /// </summary>
        void DeActive() {
            Time.timeScale = 1;
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            gameObject.SetActive(false);
        }
    }
}

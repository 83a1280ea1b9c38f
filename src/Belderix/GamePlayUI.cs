/*
 * Acts as the gameplay HUD hub. Awake registers it with GameController and tells the ads manager
 * which mode is running. It switches groups of UI objects per screen type, shows a generic action
 * button whose click is forwarded through the static onClick event, shows reload state, kill
 * progress and timed messages, and runs a countdown. StartTimer starts TimeCounter, which polls
 * Counter each frame until time runs out or StopTimer sets a flag, then reports the outcome
 * through the static TimerEvent. The last reported state is kept in currentState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix {
    public class GamePlayUI : MonoBehaviour {

        /// <summary>
        /// Static, so subscribers stay attached across instances until they remove themselves.
        /// </summary>
        public delegate void ButtonClick();
        public static event ButtonClick onClick;

        [Space]
        [SerializeField]
        [Header("------------Generic----------")]
        Button genericButton;
        [SerializeField]
        Image iconImage;


        public delegate void Timer(TimerState type);
        public static event Timer TimerEvent;

        /// <summary>
        /// gameType 0 reports the assault screen name; any other value reports sniper.
        /// </summary>
        private void Awake() {
            GameController.Instance.gameplayUI = this;
            if (AdsManager.Instance) {
                AdsManager.Instance.SetCanvas(gameObject);
                AdsManager.Instance.SetCustomScreen((Generic.Instance.gameData.gameType == 0) ? "Gameplay_Assault" : "Gameplay_Sniper");
            }
        }

        /// <summary>
        /// A null sprite keeps the current icon. When no icon Image is assigned, the button's own
        /// image is used.
        /// </summary>
        public void ShowButton(Sprite sprite, bool isShow) {
            if (!iconImage) {
                iconImage = genericButton.image;
            }
            iconImage.sprite = sprite != null ? sprite : iconImage.sprite;
            genericButton.gameObject.SetActive(isShow);
        }

        public void OnGenericButtonClick() {
            if (onClick != null) {
                onClick.Invoke();
            }
        }

        [Space]
        [Header("------------Controller UI----------")]
        [SerializeField]
        List<UIGroup> _UIList;

        /// <summary>
        /// One screen state: the objects to switch off and on when ActiveUI is called with its
        /// type.
        /// </summary>
        [Serializable]
        [SerializeField]
        class UIGroup {
            [SerializeField]
            string name;
            public Type type;
            public List<CanvasRenderer> activeList;
            public List<CanvasRenderer> deactiveList;
        }

        public enum Type {
            Player, SkyDiver, Intro, BombPlant, GamePaused, MissionComplete, MissionFail, Inventory
        };

        /// <summary>
        /// Only the first group with a matching type is applied. Deactivation runs before
        /// activation, so an object listed in both ends up active.
        /// </summary>
        public void ActiveUI(Type _type) {
            if (AdsManager.Instance) {
                AdsManager.Instance.SetEventWithParam("ActiveUI", _type.ToString(), 0);
            }
            foreach (var group in _UIList) {
                if (group.type.Equals(_type)) {
                    foreach (var item in group.deactiveList) {
                        if (item.gameObject) {
                            item.gameObject.SetActive(false);
                        }
                    }
                    foreach (var item in group.activeList) {
                        if (item.gameObject) {
                            item.gameObject.SetActive(true);
                        }
                    }
                    break;
                }
            }
        }

        [SerializeField]
        CanvasRenderer controlsDialog;
        /// <summary>
        /// true puts the camera on the right shoulder and false on the left. The call also closes
        /// the controls dialog and marks the Controls tutorial step as done.
        /// </summary>
        public void SwitchShoulder(bool value) {
            GameController.Instance.inputControl.SwitchShoulder((value) ? CameraRig.Shoulder.Right : CameraRig.Shoulder.Left);
            controlsDialog.gameObject.SetActive(false);
            GameController.Instance.TutorialCompleted(GameTutorial.StepType.Controls);
        }

        [SerializeField]
        CanvasRenderer reloading;
        public void WeaponReload(bool isActive) {
            reloading.gameObject.SetActive(isActive);
        }


        public void OnPausedButtonClick() {
            ActiveUI(Type.GamePaused);
        }

        [SerializeField]
        GameObject reloadHints;
        public void ShowReloadHint(bool value) {
            if (reloadHints) {
                reloadHints.SetActive(value);
            }
        }

        [SerializeField]
        [Header(".........Enemy Kill.........")]
        ProgressUI enemyKill;
        public void ShowEnemyKill(int current, int max) {
            if (enemyKill != null) {
                enemyKill.Show(current, max, true);
            }
        }

        [Header(".........Message.........")]
        [SerializeField]
        GameObject msgBox;
        [SerializeField]
        Text msgTitle;
        [SerializeField]
        Text msgText;
        /// <summary>
        /// Cancelling any pending hide first stops an earlier message's timer from closing this
        /// one. The hide runs 10 s later in scaled time; with isHide false the box stays open until
        /// the next message schedules a hide.
        /// </summary>
        public void ShowMessage(string title, string detail, bool isHide = true) {
            CancelInvoke("HideMessageBox");
            if (msgBox) {

                msgTitle.text = title.Trim();
                msgText.text = detail.Trim();
                msgBox.SetActive(true);
                if (isHide) {
                    Invoke("HideMessageBox", 10);
                }
            }
        }
        void HideMessageBox() {
            if (msgBox) {
                msgBox.SetActive(false);
            }
        }

        [Space]
        [Header("------------Timer----------")]
        [SerializeField]
        GameObject TimerObject;
        [SerializeField]
        Text timerText;
        TimeSpan timeSpan;

        /// <summary>
        /// maxTime is the countdown length, and tempTime is the Time.time at which the countdown
        /// began.
        /// </summary>
        [Serializable]
        [SerializeField]
        class TimerDetail {
            public float currentTime;
            public float tempTime;
            public float maxTime = 10;
        };

        [Space]
        [Header("------------Time Counter----------")]
        [SerializeField]
        TimerDetail _timerDetail;
        float currentTime;
        /// <summary>
        /// Set by StopTimer and read by TimeCounter, which ends on its next frame check once the
        /// flag is true.
        /// </summary>
        bool isTimerStoped = false;

        /// <summary>
        /// Last state reported through TimerEvent. StartTimer reads it to send Next when a
        /// countdown was still running.
        /// </summary>
        [SerializeField]
        TimerState currentState;

        public enum TimerState {
            Normal, Stop, Continue, Completed,
            Next
        }
        /// <summary>
        /// Hours are dropped: 21.5 s shows "00 : 21". Any value above zero shows the timer object;
        /// zero or less hides it.
        /// </summary>
        public void ShowTimerText(float timeSec) {
            timeSpan = TimeSpan.FromSeconds(timeSec);
            timerText.text = timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");
            if (timeSec > 0) {
                TimerObject.SetActive(true);
            } else {
                TimerObject.SetActive(false);
            }
        }

        /// <summary>
        /// Waits until Time.time is above zero before recording the start. The state is only set
        /// and sent when TimerEvent has listeners; without them currentState keeps its old value.
        /// Ending always hides the timer through ShowTimerText(0).
        /// </summary>
        IEnumerator TimeCounter() {
            yield return new WaitUntil(() => {
                return Time.time > 0;
            });
            _timerDetail.tempTime = Time.time;
            yield return new WaitUntil(() => {
                return Counter() || isTimerStoped;
            });
            if (TimerEvent != null) {
                currentState = (isTimerStoped) ? TimerState.Stop : TimerState.Completed;
                TimerEvent?.Invoke(currentState);
            }
            ShowTimerText(0);
            StopCoroutine(TimeCounter());
        }

        /// <summary>
        /// Remaining time is maxTime minus the elapsed time: max 30, started at 12.0 and now 20.5
        /// gives 21.5.
        /// </summary>
        bool Counter() {
            currentTime = _timerDetail.maxTime - (Time.time - _timerDetail.tempTime);
            ShowTimerText(currentTime);
            if (currentTime <= 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// If the previous countdown was still reported as Continue, listeners get Next before the
        /// new Continue. Clearing the stop flag keeps the new countdown from ending at once.
        /// </summary>
        public void StartTimer(float totalTime) {
            if (currentState == TimerState.Continue) {
                TimerEvent?.Invoke(TimerState.Next);
            }
            isTimerStoped = false;
            _timerDetail.maxTime = totalTime;
            if (TimerEvent != null) {
                currentState = TimerState.Continue;
                TimerEvent?.Invoke(currentState);
            }
            // Started by name, so this stop ends an earlier countdown before the new one starts.
            StopCoroutine("TimeCounter");
            StartCoroutine("TimeCounter");
        }

        /// <summary>
        /// Does not stop the coroutine directly; the countdown reports Stop on its next check.
        /// </summary>
        public void StopTimer() {
            isTimerStoped = true;
        }

    }
}

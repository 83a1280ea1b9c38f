/*
 * Drives three pop-up panels: a large dialog with optional buttons, a mission call that slides up
 * from below and closes itself on a timer, and a hint panel that drops in from above and slides
 * away after ten seconds. Button presses on each MessageBox come back through Instance to
 * YesEventFire or NoEventFire, which raise the static YesButton and NoButton events. A timed-out
 * mission call raises NoButton the same way. The close timers are coroutines started by name, so
 * each show call can cancel its own pending close. Each show call also logs an analytics event
 * when an AdsManager exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Controller
{
    public class Dialog : MonoBehaviour
    {
        [SerializeField] MessageBox smallPopUp;
        [SerializeField] MessageBox largePopUp;
        [SerializeField] MessageBox missionCall;
        private static Dialog _instance;

#region Events

public delegate void ButtonClick();
        /// <summary>
        /// Static, so handlers stay attached across Dialog instances until they unsubscribe, and a
        /// NoButton handler cannot tell a pressed No from a timed-out call.
        /// </summary>
        public static event ButtonClick YesButton;
        public static event ButtonClick NoButton;


#endregion


#region Methods

        public static Dialog Instance
        {
            get
            {
                // Unity's overloaded bool test treats a destroyed Dialog as missing too, so the
                // scene is searched again; with none in the scene this returns null.
                if (!_instance)
                {
                    _instance = FindObjectOfType<Dialog>();
                }
                return _instance;
            }
        }
        #region Dialog
        /// <summary>
        /// All optional parts are hidden first and only those given non-null text come back, so a
        /// null title keeps the last heading. Example: Show("Lost", null, "Retry") shows heading
        /// Lost and only the negative button.
        /// </summary>
        public void Show(string title = "Congrats", string positiveButtonText = null,
            string negativeButtonText = null, string instruction = null)
        {
            IsActive = true;

            largePopUp.gameObject.SetActive(true);
            largePopUp.displayImage.gameObject.SetActive(false);
            largePopUp.negativeButton.gameObject.SetActive(false);
            largePopUp.instructionText.gameObject.SetActive(false);
            largePopUp.positiveButton.gameObject.SetActive(false);
            if (negativeButtonText != null)
            {
                largePopUp.negativeButton.gameObject.SetActive(true);
                largePopUp.negativeButton.GetComponentInChildren<Text>().text = negativeButtonText;
            }

            if (positiveButtonText != null)
            {
                largePopUp.positiveButton.gameObject.SetActive(true);
                largePopUp.positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
            }
            

            if(title != null)
            {
                largePopUp.headingText.text = title;
            }

            if (instruction != null)
            {
                largePopUp.instructionText.gameObject.SetActive(true);
                largePopUp.instructionText.text = instruction;
            }
            if (AdsManager.Instance)
            {
                // String concatenation turns a null instruction into empty text after "/:".
                AdsManager.Instance.SetEvent("DailogBox :" + title + " /:" + instruction);
            }
        }

        public void DeActivePopUp()
        {
            if (largePopUp.gameObject.activeSelf)
            {
                largePopUp.gameObject.SetActive(false);
            }
        }

        public void YesEventFire()
        {
            if (YesButton != null)
                YesButton();
        }
        public void NoEventFire()
        {
            if (NoButton != null)
                NoButton();
        }

        #endregion

        #region MissionCallback 

        RectTransform missionCallRect;
        /// <summary>
        /// The panel's first child is snapped to y -1500 and eased to the centre over 1 s on every
        /// call, even if the call is already showing.
        /// </summary>
        public void ShowMissionCall(string title = "Mission Call",string description = "Attend mission and complete on time", float time = 10)
        {
            missionCall.headingText.text = title;
            missionCall.instructionText.text = description;
            missionCall.gameObject.SetActive(true);
            if (missionCallRect == null)
            {
                missionCallRect = missionCall.transform.GetChild(0).GetComponent<RectTransform>();
            }
            missionCallRect.transform.localPosition = new Vector3(0, -1500, 0);
            LeanTween.move(missionCallRect, new Vector3(0, 0, 0), 1f).setEase(LeanTweenType.easeInOutBack);
            // Started by name, so this stop cancels an earlier call's close and a new call
            // restarts the timing; a pending hint close keeps running.
            StopCoroutine("MissionWait");
            StartCoroutine("MissionWait", time);

            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam("Mission", title,0); 
            }
        }

        /// <summary>
        /// Starts a zero-delay close in place of the earlier close timer, so the call closes on the
        /// next frame and the No event fires.
        /// </summary>
        public void EndPhoneCall()
        {
            StopCoroutine("MissionWait");
            StartCoroutine("MissionWait", 0f);
        }

        /// <summary>
        /// Fires only if the call is still active: it raises NoButton, slides back down over 1 s
        /// and deactivates 2 s after that slide starts. A call hidden some other way in the
        /// meantime is skipped.
        /// </summary>
        IEnumerator MissionWait(float time)
        {
            yield return new WaitForSeconds(time);
            if (missionCall.gameObject.activeSelf)
            {
                NoEventFire();
                LeanTween.move(missionCallRect, new Vector3(0, -1500, 0), 1f).setEase(LeanTweenType.easeInOutBack);
                yield return new WaitForSeconds(2);
                missionCall.gameObject.SetActive(false);
            }
            StopCoroutine("MissionWait");
        }
        #endregion

        RectTransform hintsRect;
        public void ShowHints(string title = "Hints", string description = "Attend mission and complete on time")
        {
            // Started by name, so this stop cancels an earlier hint's close and each hint gets its
            // own 10 s.
            StopCoroutine("CloseHints");
            StartCoroutine("CloseHints");
            smallPopUp.gameObject.SetActive(true);
            smallPopUp.headingText.text = title;
            smallPopUp.instructionText.text = description;
            if (hintsRect == null)
            {
                hintsRect = smallPopUp.transform.GetChild(0).GetComponent<RectTransform>();
            }
            // The first child is snapped to y 1500 and eased to the centre in 0.5 s, so each hint
            // replays the drop-in.
            hintsRect.transform.localPosition = new Vector3(0, 1500, 0);
            LeanTween.move(hintsRect, new Vector3(0, 0, 0), .5f).setEase(LeanTweenType.easeInOutBack);
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam("DailogBox",title,0);
            }
        }

        /// <summary>
        /// The slide back up takes 0.25 s, but smallPopUp stays active, so a later activeSelf check
        /// still counts it as open.
        /// </summary>
        IEnumerator CloseHints()
        {
            yield return new WaitForSeconds(10);
            if (smallPopUp.gameObject.activeSelf)
            {
                LeanTween.move(hintsRect, new Vector3(0, 1500, 0), .25f).setEase(LeanTweenType.easeInOutBack);
            }
            StopCoroutine("CloseHints");
        }
        bool IsActive = true;

#endregion

    }
}

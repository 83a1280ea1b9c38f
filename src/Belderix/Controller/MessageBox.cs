/*
 * Holds the texts, image and two buttons of one pop-up panel and routes its button presses to the
 * shared Dialog, which raises the matching static event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Controller
{
    public class MessageBox : MonoBehaviour
    {
        public Text headingText;
        public Text instructionText;
        public Image displayImage;
        public Button positiveButton;
        public Button negativeButton;


        void Start()
        {
            positiveButton.onClick.AddListener(() => { PositiveButtonCallBack(); });
            negativeButton.onClick.AddListener(() => { NegativeButtonCallBack(); });
        }

        void PositiveButtonCallBack()
        {
            Dialog.Instance.YesEventFire();
        }

        /// <summary>
        /// The negative button both raises NoButton and hides this panel, while the positive button
        /// only raises YesButton and leaves the panel open.
        /// </summary>
        public void NegativeButtonCallBack()
        {
            Dialog.Instance.NoEventFire();
            gameObject.SetActive(false);
        }

        public void Close()
        {
            StopCoroutine(_Close());
            StartCoroutine(_Close());
        }

        /// <summary>
        /// Slides the panel's first child up to y 1500 over 0.25 s without deactivating the panel.
        /// </summary>
        IEnumerator _Close()
        {
            LeanTween.move(transform.GetChild(0).GetComponent<RectTransform>(), new Vector3(0, 1500, 0), .25f).setEase(LeanTweenType.easeInOutBack);
            yield return new WaitForSeconds(1);
            StopCoroutine(_Close());
        }

    }
}

/*
 * Slides a start panel in with a title and detail, and out when the player starts the mission.
 * Show activates the panel, fills in the texts, keeps the current icon when none is given and
 * tweens the panel to y = 80. StartMission tweens it down to y = -200, starts the game and
 * deactivates the panel half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using Belderix;

namespace Belderix.Missions
{
    public class StartMessage : MonoBehaviour
    {
        [SerializeField] RectTransform animRectTransfrom;
        [SerializeField] Text detail;
        [SerializeField] Text title;
        [SerializeField] Image Icon;

        public void Show(string _title, string _detail, Sprite _icon)
        {
            gameObject.SetActive(true);
            title.text = _title;
            detail.text = _detail;
            if (_icon != null)
            {
                Icon.sprite = _icon;
            }

            // Falls back to this object's RectTransform when none is assigned. StartMission relies
            // on this having run first.
            if (animRectTransfrom == null)
            {
                animRectTransfrom = this.GetComponent<RectTransform>();
            }
            LeanTween.move(animRectTransfrom, new Vector3(0, 80, 0), 0.5f).setEase(LeanTweenType.easeInOutBack);
        }

        public void StartMission()
        {
            LeanTween.move(animRectTransfrom, new Vector3(0, -200, 0), 0.25f).setEase(LeanTweenType.easeInOutBack);
            GameController.Instance.StartGame();
            Invoke("Close", 0.5f);
        }

        void Close()
        {
            CancelInvoke("Close");
            gameObject.SetActive(false);

        }

    }
}

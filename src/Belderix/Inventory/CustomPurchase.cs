using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    /// <summary>
    /// Main menu offer for a mission's gun that is not owned. Cash buys it and the mission then
    /// loads; with too little cash the offer says so.
    /// </summary>
    public class CustomPurchase : MonoBehaviour
    {
        [SerializeField] Text title;
        [SerializeField] Text detail;
        [SerializeField] Image icon;
        [SerializeField] Button buyCashButton;
        [SerializeField] Text buyCashText;
        [SerializeField] Button closeButton;
        Details itemDetail;

        void Awake()
        {
            buyCashButton.onClick.AddListener(() =>
            {
                BuyWithCash();
            });
            closeButton.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void Show(Details details)
        {
            itemDetail = details;
            gameObject.SetActive(true);
            title.text = details.name;
            detail.text = details.weaponShortDetails;
            icon.sprite = details.ivSprite;
            buyCashText.text = "Cash :" + details.priceInCash;
            SoundController.Instance.PlaySound(SoundController.SoundType.PopUp);
        }

        void BuyWithCash()
        {
            // With too little cash only the button text changes; nothing is deducted or bought.
            if (Generic.Instance.Cash < itemDetail.priceInCash)
            {
                buyCashText.text = "Not Enough Cash";
            }
            else
            {
                Generic.Instance.Cash = -itemDetail.priceInCash;
                itemDetail.Purchased();
                MissionSelection.Instance.LoadGamePlay();
            }
        }
    }
}

/*
 * Drives the detail panel for one inventory item. It copies a Details record into the texts, the
 * icon and the upgrade rows, and it turns its buttons into a purchase dialog, a cash purchase or a
 * "use" event. Start wires the buttons and opens the panel on the pistol's details.
 * InventorySystem passes later choices through Select(Details) and calls SetDetail again after a
 * pick or purchase of the shown type, so the panel reflects the last Details it was given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{

    public class InventorySelected : MonoBehaviour
    {
        [Header("....Detail...")]
        [SerializeField] Text title;
        [SerializeField] Text description;
        [SerializeField] Text amountName;
        [SerializeField] Text amount;
        [SerializeField] Image icon;
        [SerializeField] Button selectButton;
        [SerializeField] Button buyButton;
        [SerializeField] GameObject selectedText;
        [SerializeField] List<InventoryUpgrade> upgradeList;
        [SerializeField] Details itemDetail;

        [Header("....Buy With Cash...")]
        [Space]
        [SerializeField] Button buyCashButton;
        [SerializeField] Text buyCashText;

        void Start()
        {
            selectButton.onClick.RemoveAllListeners();
            selectButton.onClick.AddListener(() =>
            {
                Select();
            });
            buyButton.onClick.RemoveAllListeners();
            buyButton.onClick.AddListener(() =>
            {
                Buy();
            });
      
            buyCashButton.onClick.RemoveAllListeners();
            buyCashButton.onClick.AddListener(() =>
            {
                BuyWithCash();
            });
            Select(Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Pistol));
            // SetDetail, run inside Select, hides the selected marker and may show the select
            // button, so these two lines run after it to present the pistol as the item in use.
            selectedText.gameObject.SetActive(true);
            selectButton.gameObject.SetActive(false);
        }
        public void SetDetail()
        {
            // With no details assigned, the panel keeps whatever it showed before.
            if (itemDetail != null)
            {
                title.text = itemDetail.name;
                description.text = itemDetail.weaponShortDetails;
                amountName.text = itemDetail.amountTitle;
                // The "00" format pads to two digits, so 5 shows as "05" and 123 stays "123".
                amount.text = itemDetail.amount.ToString("00");
                icon.sprite = itemDetail.ivSprite;
                // Owned or picked items offer only Select and all others only Buy, so exactly one
                // of the two buttons is visible.
                buyButton.gameObject.SetActive(itemDetail.purchased || itemDetail.picked ? false : true);
                selectButton.gameObject.SetActive(itemDetail.purchased || itemDetail.picked ? true : false);
                BuyCashButton(false);
                selectedText.SetActive(false);
                if (itemDetail.IsUpgrade)
                {
                    // Slot i is filled from upgrade i when the item has one. With 4 slots and 2
                    // upgrades, slots 0 and 1 show and slots 2 and 3 are hidden.
                    for (int i = 0; i < upgradeList.Count; i++)
                    {
                        if (itemDetail.upgradeList.Count > i)
                        {
                            upgradeList[i].gameObject.SetActive(true);
                            upgradeList[i].SetItem(itemDetail.upgradeList[i]);
                        }
                        else
                        {
                            upgradeList[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        public void Select(Details tempDetail)
        {
            itemDetail = tempDetail;
            SetDetail();
        }
        void Buy()
        {
            InstantPurchase.Instance.Show(itemDetail);
        }
        void Select()
        {

            selectedText.gameObject.SetActive(true);
            selectButton.gameObject.SetActive(false);
            // Fires ItemUse, whose handler in InventorySystem records the use and moves weapon
            // types into the quick slots.
            InventorySystem.Instance.OnInventoryItemUse(itemDetail.type, itemDetail.amount);
        }
        public void PlayButton()
        {
        }
        void BuyWithCash()
        {
            // The test is strictly less, so a balance equal to the price is enough.
            if (Generic.Instance.Cash < itemDetail.priceInCash)
            {
                buyCashText.text = "Not Enough Cash";
            }
            else
            {
                // The price is written negated into Cash, the same property that AddItem assigns a
                // picked cash amount to.
                Generic.Instance.Cash = -itemDetail.priceInCash;
                InventorySystem.Instance.UpdateTotalCash();
                // Owned before the purchase event, so its refreshes see the item as bought.
                itemDetail.Purchased();
                InventorySystem.Instance.OnInventoryPurchase(
                    itemDetail.type,
                    itemDetail.pickAmount
                    );
            }
        }
        public void BuyCashButton(bool isActive)
        {
            buyCashButton.gameObject.SetActive(isActive);
            // The price label is rewritten even when the button is being hidden, so itemDetail
            // must already be set. A price of 250 reads "Cash :250".
            buyCashText.text = "Cash :" + itemDetail.priceInCash;
        }

    }
}

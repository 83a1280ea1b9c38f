/*
 * Shows one upgrade row of an item: its upgrade type as the title, its value, and a fill bar at
 * Value/100, so a value of 40 fills 0.4. When a button is assigned, the row also offers the next
 * level through the main-menu dialog. The dialog's click events are static and shared, so the row
 * subscribes only when its button is clicked. It unsubscribes and hides the dialog on exit, on the
 * negative button and after a successful purchase.
 */
using Belderix.Store;
using System;
using UnityEngine;
using UnityEngine.UI;
using static Belderix.Inventory.Details;

namespace Belderix.Inventory
{
    public class InventoryUpgrade : MonoBehaviour
    {
        public Button upgradeButton;
        [SerializeField] Text _TiteText;
        [SerializeField] Text _ValueText;
        [SerializeField] Image _Filler;
        Upgrade upgradeItem;
        private Belderix.Enum.InventoryType ivType;
        private StoreItem storeItem;

        public void SetItem(Upgrade _item, Belderix.Enum.InventoryType type, StoreItem p_Item)
        {
            upgradeItem = _item;
            storeItem = p_Item;
            ivType = type;
            SetDetail();
        }
        /// <summary>
        /// Leaves ivType and storeItem as previously set. Only the three-argument overload assigns
        /// them, and ivType is what Next receives on purchase.
        /// </summary>
        public void SetItem(Upgrade _item)
        {
            upgradeItem = _item;
            SetDetail();
        }
        void SetDetail()
        {
            if (upgradeItem != null)
            {
                _TiteText.text = upgradeItem.type.ToString();
                _ValueText.text = upgradeItem.Value.ToString();
                _Filler.fillAmount = upgradeItem.Value / 100f;
                if (upgradeButton != null)
                {
                    upgradeButton.GetComponent<Image>().sprite = upgradeItem.Icon;
                    // The listeners are reset first, so calling SetItem again never stacks click
                    // handlers.
                    upgradeButton.onClick.RemoveAllListeners();
                    upgradeButton.onClick.AddListener(() =>
                    {
                        OnItemClick();
                    });
                }
            }
        }
        void OnItemClick()
        {
            // Subscribes to the shared static GameBox events. Every path that closes the dialog
            // must call EventRegister(false).
            EventRegister(true);
            parameters = new GameBox.Parameters()
            {
                Title = upgradeItem.type.ToString(),
                TopBar = "upgrade item",
                Positive = "purchase",
                Negative = "watch video",
                Icon = upgradeItem.Icon,
                Detail = "upgrade item by click on purchase through cash or watch video to get advance feature "
            };
            MainMenuController.Instance.gameBox.Show(parameters);
        }

        private void GameBox_NegativeClick()
        {
            EventRegister(false);
        }

        GameBox.Parameters parameters;
        private void GameBox_PositiveClick()
        {
            // Equal cash is enough. When cash falls short, for example 50 against a price of 80,
            // the dialog is shown again with both numbers and the subscriptions stay, so another
            // press retries.
            if (Generic.Instance.Cash >= upgradeItem.getUpgradePrice)
            {
                Generic.Instance.Cash = -upgradeItem.getUpgradePrice;
                upgradeItem.Next(ivType);
                SetDetail();
                EventRegister(false);

            }
            else
            {
                parameters.Detail = "You have not enough cash . watch video to upgrade  your cash =" + Generic.Instance.Cash + "  and upgrade price is :" + upgradeItem.getUpgradePrice;
                MainMenuController.Instance.gameBox.Show(parameters);
            }
        }

        private void GameBox_ExitClick()
        {
            EventRegister(false);

        }

        private void EventRegister(bool value)
        {
            if (value)
            {
                GameBox.ExitClick += GameBox_ExitClick;
                GameBox.PositiveClick += GameBox_PositiveClick;
                GameBox.NegativeClick += GameBox_NegativeClick;

            }
            else
            {
                GameBox.ExitClick -= GameBox_ExitClick;
                GameBox.PositiveClick -= GameBox_PositiveClick;
                GameBox.NegativeClick -= GameBox_NegativeClick;
                // Unsubscribing and hiding happen together, so every path that ends the dialog
                // also closes it.
                MainMenuController.Instance.gameBox.gameObject.SetActive(false);
            }
        }


    }
}

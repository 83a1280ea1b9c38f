using UnityEngine;

namespace Belderix.Inventory
{
    /// <summary>
    /// The in-game purchase offer. No store is rebuilt: money buys nothing, so the offer is the
    /// selected item's buy-with-cash button.
    /// </summary>
    public class InstantPurchase : MonoBehaviour
    {
        private static InstantPurchase _instance;

        public static InstantPurchase Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<InstantPurchase>();
                }
                return _instance;
            }
        }

        public void Show(Details details)
        {
            InventorySystem.Instance.SelectedInventory.BuyCashButton(true);
        }
    }
}

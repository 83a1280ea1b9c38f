using System.Collections.Generic;
using Belderix.Enum;
using UnityEngine;

namespace Belderix.Inventory
{
    /// <summary>
    /// Asset that holds every item of the inventory and what the player holds of each.
    /// </summary>
    [CreateAssetMenu(menuName = "InventoryDetail", fileName = "InventoryDetail")]
    public class InventoryDetail : ScriptableObject
    {
        public List<Details> ivList;

        /// <summary>
        /// The first item of that type, or null when the data has none.
        /// </summary>
        public Details getCurrentDetail(InventoryType type)
        {
            foreach (Details details in ivList)
            {
                if (details.type == type)
                {
                    foreach (Details.Upgrade upgrade in details.upgradeList)
                    {
                        upgrade.item = type;
                    }
                    return details;
                }
            }
            return null;
        }

        /// <summary>
        /// Marks the item as picked and adds the amount to what the player holds.
        /// </summary>
        public void PickItem(InventoryType type, float amount)
        {
            Details details = getCurrentDetail(type);
            if (details != null)
            {
                details.picked = true;
                details.amount += (int)amount;
                if (details.inventoryItem)
                {
                    details.inventoryItem.UpdateDetail();
                }
            }
        }

        /// <summary>
        /// Using a kit or pack takes the amount from what the player holds; using a weapon only
        /// equips it, so its amount stays.
        /// </summary>
        public void UseItem(InventoryType type, float amount)
        {
            Details details = getCurrentDetail(type);
            if (details != null && details.uiGroup != InventoryGroup.Weapon)
            {
                details.amount = Mathf.Max(0, details.amount - (int)amount);
                if (details.inventoryItem)
                {
                    details.inventoryItem.UpdateDetail();
                }
            }
        }
    }
}

using System.Collections.Generic;
using Belderix.Enum;
using UnityEngine;

namespace Belderix.Inventory
{
    /// <summary>
    /// One item of the inventory data: what it is, where it is listed, what it costs and how much
    /// of it the player holds. Ownership and upgrades are kept in PlayerPrefs, so they stay after
    /// a restart.
    /// </summary>
    [System.Serializable]
    public class Details
    {
        public string name;
        public InventoryType type;
        public InventoryGroup uiGroup;
        /// <summary>
        /// Picked up during a mission; it lasts until the game is closed.
        /// </summary>
        public bool picked;
        /// <summary>
        /// Owned from the start.
        /// </summary>
        public bool IsDefault;
        public string inappSKU;
        public string discountSKU;
        [System.NonSerialized]
        public InventoryItem inventoryItem;
        public Sprite ivSprite;
        public string weaponShortDetails;
        public string amountTitle;
        public int amount;
        public int pickAmount;
        public int priceInCash;
        public bool IsUpgrade;
        public List<Upgrade> upgradeList = new List<Upgrade>();

        /// <summary>
        /// Default items are always owned; any other is owned once saved as bought or claimed
        /// under the type name and "Purchased", for example "AK47Purchased".
        /// </summary>
        public bool purchased
        {
            get
            {
                return IsDefault || PlayerPrefs.GetInt(type.ToString() + "Purchased", 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(type.ToString() + "Purchased", value ? 1 : 0);
            }
        }

        public void Purchased()
        {
            purchased = true;
        }

        /// <summary>
        /// One upgradable stat of an item. Value is a percentage; each step is saved under the
        /// item, the stat and "Upgrade", for example "AK47DamageUpgrade".
        /// </summary>
        [System.Serializable]
        public class Upgrade
        {
            public UpgradeType type;
            [SerializeField] int value = 10;
            [SerializeField] int step = 10;
            [SerializeField] int price = 100;
            public Sprite Icon;
            /// <summary>
            /// The item this stat belongs to; InventoryDetail sets it when it hands out the item.
            /// </summary>
            [System.NonSerialized]
            internal InventoryType item;

            string Key { get { return item.ToString() + type.ToString() + "Upgrade"; } }

            public int Value
            {
                get
                {
                    return PlayerPrefs.GetInt(Key, value);
                }
            }

            /// <summary>
            /// The price rises by the base price with every step taken, so the first step costs
            /// 100 and the second 200.
            /// </summary>
            public int getUpgradePrice
            {
                get
                {
                    return price * (1 + (Value - value) / step);
                }
            }

            /// <summary>
            /// Raises the stat one step, never above 100.
            /// </summary>
            public void Next(InventoryType ivType)
            {
                if (ivType != InventoryType.None)
                {
                    item = ivType;
                }
                PlayerPrefs.SetInt(Key, Mathf.Min(Value + step, 100));
            }
        }

        public enum UpgradeType
        {
            Damage,
            FireRate,
            Accuracy,
            Range,
            Capacity
        }
    }
}

namespace Belderix.Enum
{
    public enum InventoryGroup
    {
        Weapon,
        /// <summary>
        /// Kits and packs the player carries, such as the bomb or the health pack.
        /// </summary>
        Item,
        /// <summary>
        /// Rewards such as cash; they get no entry in the player inventory.
        /// </summary>
        Gift
    }
}

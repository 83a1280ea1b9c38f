namespace Belderix.Inventory.Vehicle
{
    /// <summary>
    /// A vehicle of the game data; only purchased ones are listed in the inventory.
    /// </summary>
    [System.Serializable]
    public class Detail
    {
        public bool Purchased;
    }
}

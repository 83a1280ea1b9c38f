namespace Belderix.Store
{
    /// <summary>
    /// A store entry handed to an upgrade row; nothing is read from it here.
    /// </summary>
    public class StoreItem
    {
    }
}

using UnityEngine;

namespace Belderix.Inventory
{
    /// <summary>
    /// One purchased vehicle in the inventory's vehicle list.
    /// </summary>
    public class vItem : MonoBehaviour
    {
        Vehicle.Detail detail;

        public void SetVehicle(Vehicle.Detail _detail)
        {
            detail = _detail;
        }
    }
}

using UnityEngine;

namespace Belderix.Inventory
{
    /// <summary>
    /// The player's inventory actions; GameController keeps a reference, nothing is called on it.
    /// </summary>
    public class PlayerInventoryAction : MonoBehaviour
    {
    }
}

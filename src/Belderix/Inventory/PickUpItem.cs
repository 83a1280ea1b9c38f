using System.Collections.Generic;
using Belderix.Enum;
using UnityEngine;

namespace Belderix.Inventory
{
    /// <summary>
    /// Items dropped in the world. When the player walks onto them, each item is added to the
    /// inventory and listed for three seconds among the picked items, and the pickup is removed.
    /// </summary>
    public class PickUpItem : MonoBehaviour
    {
        public enum ModelType { None, Box }

        [SerializeField] List<InventoryType> items;
        [SerializeField] ModelType modelType;
        bool isPicked;

        public void SetPickUpItem(List<InventoryType> _items, ModelType _modelType)
        {
            items = new List<InventoryType>(_items);
            modelType = _modelType;
        }

        private void OnTriggerEnter(Collider col)
        {
            // isPicked stops a second contact from adding the items twice.
            if (col.tag == "Player" && !isPicked)
            {
                isPicked = true;
                foreach (InventoryType type in items)
                {
                    Details details = Generic.Instance.ivDetail.getCurrentDetail(type);
                    if (details != null)
                    {
                        GameObject pickItem = InventorySystem.Instance.getPickItem(type);
                        pickItem.SetActive(true);
                        Destroy(pickItem, 3);
                        InventorySystem.Instance.OnInventoryItemPick(type, details.pickAmount);
                    }
                }
                Destroy(gameObject);
            }
        }
    }
}

using Belderix.Enum;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    /// <summary>
    /// One entry of an item: in the inventory panel, in a quick slot or among the picked items.
    /// A panel entry has a button, and clicking it chooses the item.
    /// </summary>
    public class InventoryItem : MonoBehaviour
    {
        [SerializeField] Text nameText;
        [SerializeField] Text amountText;
        [SerializeField] Text amountTitleText;
        [SerializeField] Image icon;
        Details detail;

        void Awake()
        {
            Button button = GetComponent<Button>();
            if (button)
            {
                button.onClick.AddListener(() =>
                {
                    InventorySystem.Instance.SelectedItem(detail);
                    InventorySystem.Instance.SetSelector(transform);
                });
            }
        }

        public InventoryType getType()
        {
            return detail.type;
        }

        public Details getDetail()
        {
            return detail;
        }

        public bool IsPurchased
        {
            get
            {
                return detail.purchased;
            }
        }

        public Text GetAmountText
        {
            get
            {
                return amountText;
            }
        }

        public Text GetAmountTitleText
        {
            get
            {
                return amountTitleText;
            }
        }

        public void SetDetail(Details _detail)
        {
            detail = _detail;
            UpdateDetail();
        }

        /// <summary>
        /// A pickup entry shows the amount the pickup gives, not what the player holds.
        /// </summary>
        public void SetPickDetail(Details _detail)
        {
            SetDetail(_detail);
            amountText.text = _detail.pickAmount.ToString("00");
        }

        public void UpdateDetail()
        {
            nameText.text = detail.name;
            // "00" pads to two digits: 5 shows as "05".
            amountText.text = detail.amount.ToString("00");
            amountTitleText.text = detail.amountTitle;
            icon.sprite = detail.ivSprite;
        }
    }
}

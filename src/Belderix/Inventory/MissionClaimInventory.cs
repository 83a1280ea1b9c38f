using Belderix.Enum;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory {
    /// <summary>
    /// Panel offering one free item when a mission is unlocked. Claims are kept in PlayerPrefs.
    /// </summary>
    public class MissionClaimInventory : MonoBehaviour
    {
        //It stores all the claim inventory in a list
        [SerializeField] List<ClaimInventory> claimInventories;
        ClaimInventory currentInventory;

        Details currentDetail;

        [SerializeField, Header(".....Detail...")] Text name;
        [SerializeField] Text detail;
        [SerializeField] Text price;
        [SerializeField] Text amountTitle;
        [SerializeField] Text amount;
        [SerializeField] Image icon;


        [SerializeField, Header("...Upgrade....")] CanvasRenderer upgradeGroup;
        [SerializeField] InventoryUpgrade upgradePrefab;
        /// <summary>
        /// Here ClaimInventory is a class which contains the two members
        /// - InventoryType - They are the different types of inventory itmes,that are 
        ///                   associated with the player inventory.
        ///                   
        /// -int missionNo - the mission number at which the item can be claimed
        /// </summary>
        [System.Serializable]
        public class ClaimInventory
        {
            public InventoryType type;
            [SerializeField] string name = "ivClaim";
            public int missionNo = 1;
            public bool Claimed
            {
                get
                {
                    // The key is the type name followed by the mission number, so AK47 on mission
                    // 3 uses "AK473". A missing key reads as unclaimed.
                    return PlayerPrefs.GetInt(type.ToString() + missionNo.ToString(), 0) == 0 ? false : true;
                }
                set
                {
                    PlayerPrefs.SetInt(type.ToString() + missionNo.ToString(), value ? 1 : 0);
                }
            }
        }



        /// <summary>
        /// Checking the mission which the player has to claim.
        /// </summary>
        public void CheckClaimInventory()
        {
            // Only entries whose missionNo equals the unlocked mission are offered. The first
            // unclaimed one is shown and the rest wait for a later call; if none match, the panel
            // is left as it is.
            int missionNo =Generic.Instance.gameData.UnlockedMission;

            foreach (ClaimInventory claimInventory in claimInventories)
            {
                if (claimInventory.missionNo.Equals(missionNo))
                {
                    if (!claimInventory.Claimed)
                    {
                        currentInventory = claimInventory;
                        gameObject.SetActive(true);
                        ShowItem();
                        return;
                    }
                }
            }
        }

        void ShowItem()
        {
            if(currentInventory!=null)
            {
                 // Nothing is shown when the type has no Details.
                 currentDetail = Generic.Instance.ivDetail.getCurrentDetail(currentInventory.type);
                if(currentDetail!=null)
                {
                    ShowText();
                    ShowUpgradeItem();
                }
            }
        }
       void ShowText()
        {
            name.text = currentDetail.name;
            detail.text = currentDetail.weaponShortDetails;
            price.text = currentDetail.priceInCash.ToString();
            amountTitle.text = currentDetail.amountTitle;
            // pickAmount is padded to two digits: 5 shows as "05".
            amount.text = currentDetail.pickAmount.ToString("00");
            icon.sprite = currentDetail.ivSprite;
            SoundController.Instance.PlaySound(SoundController.SoundType.PopUp);

        }
        void ShowUpgradeItem()
        {
            if(currentDetail.IsUpgrade)
            {
                // Rows of an item shown before are cleared first.
                for (int i = upgradeGroup.transform.childCount - 1; i >= 0; i--)
                    Destroy(upgradeGroup.transform.GetChild(i).gameObject);
                foreach(Details.Upgrade _item in currentDetail.upgradeList)
                {
                    // Adds one row per upgrade of this item.
                    InventoryUpgrade temp = Instantiate(upgradePrefab, upgradeGroup.transform);
                    if(temp)
                    {
                        temp.gameObject.SetActive(true);
                        temp.transform.localScale = Vector3.one;
                        temp.SetItem(_item);
                    }
                }
            }
        }


        /// <summary>
        /// When player has claimed the inventory, the item is marked as purchased,
        /// the claim is saved and the panel is hidden.
        /// </summary>
        public void OnClaimButton()
        {
            // Needs currentInventory from CheckClaimInventory. The item, if it has Details, becomes
            // owned and the claim flag is saved, so this entry is not offered again.
            if (currentDetail != null)
                currentDetail.purchased = true;
            currentInventory.Claimed = true;
            gameObject.SetActive(false);
        }
    }
}

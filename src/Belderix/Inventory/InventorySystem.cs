/*
 * Central inventory controller. It builds a UI entry for each non-gift item in the shared
 * inventory data, keeps the quick-slot bar and the selected-item panel in step with that data, and
 * relays inventory activity through four static delegates. Callers go through the On... methods,
 * which invoke those delegates. While enabled, this component subscribes AddItem and
 * InventoryItemUse: picks create entries, fly an icon and update cash, and weapon uses fill the
 * quick slots. Awake must run first, since it takes the data from Generic and creates the entries,
 * quick slots and vehicle list. Purchases also refresh the matching entry and re-check the gun the
 * current mission needs.
 */
using Belderix.Achievements;
using Belderix.Enum;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Belderix.Inventory
{

    public class InventorySystem : MonoBehaviour
    {


        [Header("-----------------------------Player Inventory----------------------")]
        [Space]
        [SerializeField] GameObject playerInventoryObj;
        /// <summary>
        /// getItem finds each group's prefab and parent here by type, so every group used by an
        /// item must appear in this list.
        /// </summary>
        [SerializeField] List<ivGroup> ivGroups;
        [SerializeField] Text totalCash;


        /// <summary>
        /// Can hold null entries, because getItem returns null for types without details;
        /// isAvailableInList skips them.
        /// </summary>
        [SerializeField] List<InventoryItem> playerInventoryItems;
        [SerializeField] Image ivSelector;

        /// <summary>
        /// Counts the owned or default weapons placed so far. It is the sibling index the next one
        /// takes, which keeps owned weapons ahead of the dimmed ones.
        /// </summary>
        int purchaseCount;

        InventoryDetail inventoryDetail;

        [Header("-----------------------------Player Quick Inventory----------------------")]
        [Space]
        //This is the number of max number of quick actions that the 
        //player can have
        [Range(1, 5)]
        [SerializeField] int maxQuickLenght = 2;



        [SerializeField] Transform quickCanvasTransform;
        [SerializeField] GameObject quickItemPrefab;
        /// <summary>
        /// Kept in the order added; when the list is full, the last entry is the one replaced.
        /// </summary>
        [SerializeField] List<InventoryItem> quickItemList;
        public InventoryType quickSeconday;
        public InventoryType quickPrimary;
        UIControl playerUI;



        [SerializeField] InventorySelected selectedItem;
        [Header("-----------------------------Player Selected Inventory----------------------")]
        [Space]
        [SerializeField] InventoryType selectedType = InventoryType.Pistol;


        [Header("-----------------------------PickUp Inventory----------------------")]
        [Space]
        [SerializeField] GameObject pickUpInventoryObj;
        [SerializeField] GameObject pickObject;
        [SerializeField] List<InventoryItem> pickUpInventoryItems;


        [Header("-----------------------------Player Vehicle Inventory----------------------")]
        [Space]
        [SerializeField] CanvasRenderer vCanvasTransform;
        [SerializeField] vItem vItemPrefab;
        [SerializeField] List<vItem> vItemList;


        [Header("-----------------------------Mission Purchased Item----------------------")]
        [Space]
        [SerializeField] Transform purchaseHits;
        /// <summary>
        /// The entry for the current mission's required gun. PurchaseRequired finds it, and
        /// OnInventoryPurchase re-checks it after each purchase of its type.
        /// </summary>
        InventoryItem reqItem;

        [Header("-----------------------------Animation----------------------")]
        [Space]
        [SerializeField] Button ivButton;
        [SerializeField] Image moveImage;
        Vector3 startPos;
        Vector3 endPos;
        [Range(0, 10)]
        [SerializeField] float moveSpeed = 5;
        /// <summary>
        /// Seconds of icon flight elapsed; multiplied by moveSpeed, it gives the lerp factor.
        /// </summary>
        float animTempTime = 0;

        private static InventorySystem _instance;
        /// <summary>
        /// This is the singleton of this class,so that this class is accessable 
        /// from every class
        /// </summary>
        public static InventorySystem Instance
        {
            get
            {
                // Unity's overloaded truth test also treats a destroyed instance as missing, so
                // the search runs again after the old one is gone.
                if (!_instance)
                {
                    _instance = FindObjectOfType<InventorySystem>();

                }
                return _instance;
            }

        }

        /// <summary>
        /// Shows the total cash the player has.
        /// </summary>
        public void UpdateTotalCash()
        {
            // The "00" format pads to two digits, so 7 shows as "07".
            totalCash.text = Generic.Instance.Cash.ToString("00");
        }

        /// <summary>
        /// Events -
        /// the declaration of delegate to define the events that could happen
        /// with the inventory items,So it returns void and have two parameters
        /// one is enum type and another is a float type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ammout"></param>
        public delegate void ivItem(InventoryType type, float ammout);

        /// <summary>
        /// These are public static fields, so subscriptions outlive any one instance; OnEnable and
        /// OnDisable pair this component's own subscriptions.
        /// </summary>
        public static ivItem ItemPick;
        public static ivItem ItemDrop;
        public static ivItem ItemUse;
        public static ivItem ItemPurchase;

       

        /// <summary>
        /// ItemPick - 
        /// So it is an event invoked along when an item is picked,
        /// it accepts a InventoryType & a float value and returns nothing.
        /// It is invoked only if there is atleast one subscriber.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ammount"></param>
        public void OnInventoryItemPick(InventoryType type, float ammount)
        {

            if (ItemPick != null)
            {
                ItemPick(type, ammount);


            }
        }
        /// <summary>
        /// ItemDrop -
        /// So it is an event invoked along when an item is dropped,
        /// it accepts a InventoryType & a float value and returns nothing.
        /// It is invoked only if there is atleast one subscriber.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ammount"></param>
        public void OnInventoryItemDrop(InventoryType type, float ammount)
        {

            if (ItemDrop != null)
            {
                ItemDrop(type, ammount);


            }
        }

        /// <summary>
        /// ItemPurchase- 
        /// So it is an event invoked along when an item is purchased,
        /// it accepts a InventoryType & a float value and returns nothing.
        /// It is invoked only if there is atleast one subscriber.
        /// </summary>
        /// <param name="_type"></param>
        /// <param name="ammount"></param>
        public void OnInventoryPurchase(InventoryType _type, float ammount)
        {
            if (ItemPurchase != null)
            {
                ItemPurchase(_type, ammount);
            }
            // The entry is created only the first time; later purchases of the same type reuse it.
            if (!isAvailableInList(_type))
            {
                playerInventoryItems.Add(getItem(_type));
            }
            // Refreshes the detail panel only when it is showing this type.
            if (_type == selectedType)
            {
                selectedItem.SetDetail();
            }
            // Relies on getItem having stored the entry back into the details, which the step
            // above ensures for any type it could create.
            inventoryDetail.getCurrentDetail(_type).inventoryItem.UpdateDetail();
            // Once the mission's gun is bought, PurchaseRequired runs again and takes its owned
            // branch: the hint hides and the gun joins the quick slots.
            if (reqItem != null && reqItem.getDetail().type == _type && reqItem.IsPurchased)
            {
                PurchaseRequired();
            }
        }

        /// <summary>
        ///  ItemUse- 
        /// So it is an event invoked along when an item is used,
        /// it accepts a InventoryType & a float value and returns nothing.
        /// It is invoked only if there is atleast one subscriber.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ammount"></param>
        public void OnInventoryItemUse(InventoryType type, float ammount)
        {
            if (ItemUse != null)
            {
                ItemUse(type, ammount);
            }

        }


        public void ShowPlayerInventory()
        {
            // Toggles the panel. An open panel closes and time resumes; a closed one opens and
            // time stops through timeScale 0.
            if(playerInventoryObj.activeInHierarchy)
            {
                Time.timeScale = 1;
                GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.Player);
                playerInventoryObj.SetActive(false);
            }
            else
            {
                GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.Inventory);
                playerInventoryObj.SetActive(true);
                Time.timeScale = 0;
            }
        
            
        }

        public void HidePlayerInventory()
        {
            if(playerInventoryObj.activeInHierarchy)
            {
                playerInventoryObj.SetActive(false);
            }
        }
        /// <summary>
        /// The delayed use still waiting, so a new one can stop it.
        /// </summary>
        IEnumerator directApply;
        /// <summary>
        /// Each call restarts the delay, so two calls 0.5 s apart fire only the second, one second
        /// after it. With onlyUpdate, the use is sent with amount 0.
        /// </summary>
        public void DirectUse(InventoryType type, float amount,bool onlyUpdate = false)
        {
            if (directApply != null)
                StopCoroutine(directApply);
            directApply = DirectApply(type, amount, onlyUpdate);
            StartCoroutine(directApply);
        }

        IEnumerator DirectApply(InventoryType _type, float ammount, bool isUpdate)
        {
            // WaitForSeconds uses scaled time, so while timeScale is 0 the wait does not progress.
            yield return new WaitForSeconds(1);
            Instance.OnInventoryItemUse(_type, isUpdate ? 0 : ammount);
            StopCoroutine("DirectApply");
        }




        /// <summary>
        /// Linear search by group type. On a miss, it logs which group to add and returns null.
        /// </summary>
        private ivGroup getCurrentivGroup(InventoryGroup _type)
        {
            foreach (ivGroup t_Groups in ivGroups)
            {
                if (t_Groups.type == _type)
                {
                    return t_Groups;
                }
            }
            Debug.LogError("Add Canvas Group Item Of :" + _type);
            return null;
        }


        /// <summary>
        /// This method is to get the item from the inventory .
        /// It takes input the enum type and fetches the item from the prefab,which 
        /// contains a class of inventory item type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public InventoryItem getItem(InventoryType type)
        {
            Details details = inventoryDetail.getCurrentDetail(type);
            InventoryItem t_item = null;
            // A type without details yields null and creates nothing.
            if (details != null)
            {

                ivGroup t_ivGroup = getCurrentivGroup(details.uiGroup);
                GameObject item = Instantiate(t_ivGroup.InstantiateObj);
                item.name = type.ToString();
                t_item = item.GetComponent<InventoryItem>();
                if (t_item)
                {
                    item.transform.parent = t_ivGroup.uiParrent;
                    item.transform.localScale = Vector3.one;
                    if (t_ivGroup.type == InventoryGroup.Weapon)
                    {
                        // Example: if two owned weapons already sit at indexes 0 and 1, a third
                        // owned one goes to index 2. A locked one is tinted to 20 percent opacity
                        // and sent to the end.
                        if (details.purchased || details.IsDefault)
                        {
                            item.transform.SetSiblingIndex(purchaseCount);
                            item.GetComponent<Image>().color = Color.white;
                            purchaseCount = purchaseCount + 1;
                        }
                        else
                        {
                            item.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                            item.transform.SetAsLastSibling();
                        }
                    }
                    item.SetActive(true);
                    // Stores the entry back on the details, so later refreshes such as
                    // OnInventoryPurchase can reach it.
                    details.inventoryItem = t_item;
                    t_item.SetDetail(details);
                    // Every weapon entry created here counts as one WeaponPick achievement step,
                    // including those built at start-up.
                    if (t_ivGroup.type.Equals(InventoryGroup.Weapon))
                    {
                        if (AchievementsManager.Instance)
                            AchievementsManager.Instance.UpdateAchievements(Belderix.Achievements.Type.WeaponPick, 1);

                    }
                }
            }
            return t_item;
        }

        private bool isAvailableInList(InventoryType type)
        {
            bool isAvailable = false;
            // Scans the whole list; destroyed or null entries fail Unity's truth test and are
            // skipped.
            foreach (InventoryItem item in playerInventoryItems)
            {
                if (item)
                {
                    if (item.getType().Equals(type))
                    {
                        isAvailable = true;
                    }
                }
            }
            return isAvailable;
        }

        #region Main Inventory
        /// <summary>
        /// Moves the highlight into the chosen entry, centred and at unit scale.
        /// </summary>
        public void SetSelector(Transform parent)
        {
            ivSelector.gameObject.SetActive(true);
            ivSelector.transform.parent = parent;
            ivSelector.transform.localPosition = Vector3.zero;
            ivSelector.transform.localScale = Vector3.one;
        }
        private void CheckPurchased()
        {
            // Builds an entry for every non-gift item, owned or not, and registers both SKUs of
            // each one with Generic.
            foreach (Details details in inventoryDetail.ivList)
            {
                if (details.uiGroup != InventoryGroup.Gift)
                {
                    playerInventoryItems.Add(getItem(details.type));
                    Generic.Instance.AddSKU(details.inappSKU);
                    Generic.Instance.AddSKU(details.discountSKU);
                }
            }
            // The secondary is added first without being selected, then the primary is added and
            // selected. Each new slot goes first in the hierarchy, so the primary appears
            // leftmost.
            SetQuickInventory(quickSeconday, false);
            SetQuickInventory(quickPrimary);
        }
        private void OnEnable()
        {
            // Paired with OnDisable, so the static delegates never call this component while it is
            // disabled or destroyed.
            ItemPick += AddItem;
            ItemUse += InventoryItemUse;
        }
        private void OnDisable()
        {
            ItemPick -= AddItem;
            ItemUse -= InventoryItemUse;
        }

        void Awake()
        {
            // inventoryDetail must be assigned before CheckPurchased runs, because getItem and
            // SetQuickInventory both read it.
            if (Generic.Instance)
            {
                inventoryDetail = Generic.Instance.ivDetail;
            }
            // Chosen before CheckPurchased, which places this type in the quick slots.
            quickPrimary = Generic.Instance.gameData.gameType == GameType.Deadly ? InventoryType.KrissVector : InventoryType.MP5;
            ivButton.onClick.RemoveAllListeners();
            ivButton.onClick.AddListener(() =>
            {
                ShowPlayerInventory();
            });
            CheckPurchased();
            CreateVehicleInventory();
            UpdateTotalCash();
        }


        /// <summary>
        /// ItemPick handler: adds the entry on the first pick of a type, records the amount, flies
        /// the icon from the pointer to the inventory button, and reports the event.
        /// </summary>
        void AddItem(InventoryType _type, float ammount)
        {
            if (!isAvailableInList(_type))
            {
                playerInventoryItems.Add(getItem(_type));
            }
            inventoryDetail.PickItem(_type, ammount);
            IconAnimation(Input.mousePosition, _type);
            GameController.Instance.inputControl.AS_Script.Pick();
            if(AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam("Ineventory Pick ",_type.ToString(),(int)ammount);
            }

            if (_type == selectedType)
            {
                selectedItem.SetDetail();
            }
            // For cash, the picked amount is assigned to Cash, truncated to an int, and the label
            // is refreshed.
            if (_type == InventoryType.Cash)
            {
                Generic.Instance.Cash = (int)ammount;
                UpdateTotalCash();
            }
        }
        /// <summary>
        /// ItemUse handler: records the use in the data, then sends each listed weapon type to the
        /// quick slots. Other types only update the data.
        /// </summary>
        void InventoryItemUse(InventoryType type, float ammount)
        {
            inventoryDetail.UseItem(type, ammount);
            if(AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam("Ineventory Use ",type.ToString(),(int)ammount);
            }
            switch (type)
            {
                case InventoryType.Revolver:
                case InventoryType.Pistol:
                case InventoryType.MP5:
                case InventoryType.AK47:
                case InventoryType.M4:
                case InventoryType.Famas:
                case InventoryType.KrissVector:
                case InventoryType.M249:
                case InventoryType.AR:
                case InventoryType.AWP48:
                case InventoryType.AWP:
                case InventoryType.BenelliM4:
                case InventoryType.Remington870:
                case InventoryType.M107:
                case InventoryType.RPG:
                case InventoryType.Knife:
                    SetQuickInventory(type);
                    break;
                default:
                    break;
            }

        }

        void SetQuickInventory(InventoryType type, bool _selected = true)
        {
            // A type already in a slot only rebinds the player's ammo and magazine texts to that
            // slot and adds nothing.
            foreach (InventoryItem t_Item in quickItemList)
            {
                if (t_Item.getType() == type)
                {
                    if (playerUI != null)
                    {
                        playerUI.Ammo = t_Item.GetAmountText;
                        playerUI.Magazine = t_Item.GetAmountTitleText;
                    }
                    return;
                }
            }
            // Example with maxQuickLenght 2 and slots [Pistol, MP5]: using AK47 destroys MP5, the
            // last one added, and the list becomes [Pistol, AK47]. The first slot stays.
            if (quickItemList.Count >= maxQuickLenght)
            {
                print("i am here");
                InventoryItem t_OldItem = quickItemList[maxQuickLenght - 1];
                quickItemList.Remove(t_OldItem);
                Destroy(t_OldItem.gameObject);
            }
            GameObject item = Instantiate(quickItemPrefab, quickCanvasTransform);
            InventoryItem t_NewItem = item.GetComponent<InventoryItem>();

            if (t_NewItem)
            {
                t_NewItem.SetDetail(inventoryDetail.getCurrentDetail(type));
                t_NewItem.transform.SetAsFirstSibling();
                quickItemList.Add(t_NewItem);
                // The player's UIControl is fetched once, when the first new slot is created.
                if (playerUI == null)
                {
                    playerUI = GameController.Instance.mainPlayer.GetComponent<UIControl>();
                }
                // Only a selected slot becomes the controller's current type and drives the
                // player's ammo texts.
                if (_selected)
                {
                    GameController.Instance.iv_Type = type;
                    playerUI.Ammo = t_NewItem.GetAmountText;
                    playerUI.Magazine = t_NewItem.GetAmountTitleText;
                }
                else
                {
                    t_NewItem.GetAmountTitleText.text = "10";
                    t_NewItem.GetAmountTitleText.text = "1";
                }
            }
        }

        public void SelectedItem(Details _Detail)
        {
            selectedItem.Select(_Detail);
            // Remembered so that later picks and purchases of this type refresh the panel.
            selectedType = _Detail.type;
        }
        public InventorySelected SelectedInventory
        {
            get
            {
                return selectedItem;
            }
        }
        #endregion
        #region Pickup Inventory
        /// <summary>
        /// Returns an inactive pickup object under the pickup panel, which the caller must
        /// activate. The detail is applied only when the type has details.
        /// </summary>
        public GameObject getPickItem(InventoryType type)
        {
            GameObject item = Instantiate(pickObject, pickUpInventoryObj.transform);
            item.name = type.ToString();
            item.SetActive(false);
            InventoryItem t_item = item.GetComponent<InventoryItem>();
            if (t_item && inventoryDetail.getCurrentDetail(type) != null)
            {
                t_item.SetPickDetail(inventoryDetail.getCurrentDetail(type));
            }
            return item;
        }
        #endregion


        private void CreateVehicleInventory()
        {


            // Starts a fresh list on each call; only purchased vehicles get an entry.
            vItemList = new List<vItem>();
            foreach (Vehicle.Detail t_Detail in Generic.Instance.gameData.vehicleList)
            {
                if (t_Detail.Purchased)
                {
                    vItem t_Item = Instantiate(vItemPrefab, vCanvasTransform.transform);
                    t_Item.SetVehicle(t_Detail);
                    t_Item.transform.localScale = Vector3.one;
                    vItemList.Add(t_Item);
                }
            }
        }
        /// <summary>
        /// Checks the mission's gun: purchased or picked, or to be bought.
        /// </summary>
        public void PurchaseRequired()
        {
            // If several entries match the mission's gun, the last one wins.
            foreach (InventoryItem item in playerInventoryItems)
            {
                if (item.getType().Equals(Generic.Instance.gameData.SelectedMission.Gun))
                {
                    reqItem = item;
                }
            }
            // The hint shows only when the gun is neither purchased nor picked.
            bool isActive = (!reqItem.IsPurchased && !reqItem.getDetail().picked ? true : false);
            purchaseHits.gameObject.SetActive(isActive);
            if (isActive)
            {
                purchaseHits.SetParent(reqItem.transform);
                purchaseHits.transform.localPosition = Vector3.zero;
                // Moves the missing gun right after the owned weapons, at the front of the locked
                // ones.
                reqItem.transform.SetSiblingIndex(purchaseCount);
                OpenInventoryMessageBox();
            }
            else
            {
                // Added unselected, so the weapon in hand stays current; the entry also loses its
                // dimming.
                SetQuickInventory(reqItem.getType(), false);
                reqItem.GetComponent<Image>().color = Color.white;
                AdsManager.Instance.SetWeaponPick(Generic.Instance.gameData.SelectedMission.No, reqItem.getType().ToString());
            }
            AdsManager.Instance.SetLevelCash(Generic.Instance.gameData.SelectedMission.No, Generic.Instance.Cash);

        }
        private void OpenInventoryMessageBox()
        {
            GameBox.Parameters tempParam = new GameBox.Parameters()
            {
                Title = reqItem.getType().ToString(),
                TopBar = reqItem.getType().ToString(),
                Positive = "Inventory",
                Icon = reqItem.getDetail().ivSprite,
                Detail = "Purchase Item to complete this Mission "
            };
            // Exit and the positive button share one handler, which removes both subscriptions, so
            // a later dialog does not reopen the inventory.
            GameBox.PositiveClick += GameBox_PositiveClick;
            GameBox.ExitClick += GameBox_PositiveClick;

            GameController.Instance.gameBox.Show(tempParam);
        }

        private void GameBox_PositiveClick()
        {
            GameBox.ExitClick -= GameBox_PositiveClick;
            GameBox.PositiveClick -= GameBox_PositiveClick;
            GameController.Instance.gameBox.ExitButtonCallBack();
            // ShowPlayerInventory toggles, so this opens the panel only if it is closed.
            ShowPlayerInventory();
        }

        #region PlayerAnimation
        /// <summary>
        /// Variant with an explicit end point; unlike the two-argument overload, it does not check
        /// for missing details.
        /// </summary>
        public void IconAnimation(Vector3 _startPos, Vector3 _endPos, InventoryType type)
        {
            startPos = _startPos;
            endPos = _endPos;
            moveImage.sprite = inventoryDetail.getCurrentDetail(type).ivSprite;
            PlayAnimation();
        }

        public void IconAnimation(Vector3 _startPos, InventoryType type)
        {
            startPos = _startPos;
            endPos = ivButton.transform.position;
            if (inventoryDetail.getCurrentDetail(type) != null)
            {
                moveImage.sprite = inventoryDetail.getCurrentDetail(type).ivSprite;
                PlayAnimation();
            }
        }
        void PlayAnimation()
        {

            moveImage.gameObject.SetActive(true);
            // Resetting the timer restarts the flight from startPos; the flight runs by name, so
            // this stop ends an earlier one.
            animTempTime = 0;
            StopCoroutine("IconAnimation");
            StartCoroutine("IconAnimation");



        }
        /// <summary>
        /// Each run advances one frame, then restarts itself by name until the icon's position
        /// equals endPos, and finally hides the icon. Vector3.Lerp clamps its factor at 1, so with
        /// moveSpeed 5 the factor reaches 1 after 0.2 s of scaled time.
        /// </summary>
        IEnumerator IconAnimation()
        {
            animTempTime += Time.deltaTime;
            moveImage.transform.position = Vector3.Lerp(startPos, endPos, animTempTime * moveSpeed);
            yield return null;
            if (!moveImage.transform.position.Equals(endPos))
            {
                StopCoroutine(IconAnimation());
                StartCoroutine("IconAnimation");
            }
            else
            {
                moveImage.gameObject.SetActive(false);
                StopCoroutine(IconAnimation());
            }
        }
        #endregion
        /// <summary>
        /// Serializable so groups can be edited in the inspector; name only labels the element.
        /// </summary>
        [System.Serializable]
        public class ivGroup
        {
            [SerializeField] string name;
            public InventoryGroup type;
            public GameObject InstantiateObj;
            public Transform uiParrent;

            ivGroup()
            {
                name = type.ToString();
            }
        }






    }
}

/*
 * Exercises the in-game inventory: the panel opened from InventoryButton, buying and selecting
 * entries, the quick slots, and items picked up in the world. Each test runs in its own Play and
 * writes PlayerPrefs purchase flags before the mission when it needs owned weapons. It then clicks
 * named buttons and reads entries back from the WeaponList, ItemList, GiftList and QuickSlots
 * containers. Cash starts at 1000 in these runs, which fixes every expected total below.
 */
using System.Linq;
using Belderix;
using Belderix.Enum;
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// All InventoryItem components under the named list in hierarchy order, which the tests
        /// treat as display order.
        /// </summary>
        static InventoryItem[] Entries(string list)
        {
            return GameObject.Find(list).GetComponentsInChildren<InventoryItem>();
        }

        /// <summary>
        /// Single throws when the entry is missing or listed twice.
        /// </summary>
        static string Amount(string list, string entry)
        {
            return Entries(list).Single(e => e.name == entry).GetAmountText.text;
        }

        /// <summary>
        /// The quick-slot types in order; element 0 is the first slot.
        /// </summary>
        static InventoryType[] Slots()
        {
            return Entries("QuickSlots").Select(e => e.getType()).ToArray();
        }

        /// <summary>
        /// Owned weapons show an alpha of 1 and unowned ones 0.2.
        /// </summary>
        static float Alpha(string entry)
        {
            return GameObject.Find(entry).GetComponent<Image>().color.a;
        }

        /// <summary>
        /// Writes mission 2 with the AK47 straight into the game data and loads Gameplay, leaving
        /// the AK47 unowned. The 5 s wait lets the scene come up before StartButton is clicked.
        /// </summary>
        static void LoadMissionTwo(Play play)
        {
            Generic.Instance.gameData.SelectedMission = new MissionDetail.Mission { No = 2, Gun = InventoryType.AK47 };
            SceneManager.LoadScene("Gameplay");
            play.Do("wait 5");
        }

        /// <summary>
        /// Opening the panel holds Time.time still through a second of waiting. Closing it sets
        /// timeScale back to 1, and time moves again.
        /// </summary>
        [Fact]
        public void PanelStopsTimeListsOwnedWeaponsFirstDimsTheOthersAndShowsCash()
        {
            using (Play play = new Play())
            {
                PlayerPrefs.SetInt("M4Purchased", 1);
                play.StartMission("Mission1");
                play.Do("click InventoryButton");
                float time = Time.time;
                play.Do("wait 1");
                Assert.Equal(time, Time.time);
                Assert.Equal("1000", play.Text("TotalCash"));
                // Pistol, MP5 and the bought M4 come first, then the rest.
                Assert.Equal(new[] { "Pistol", "MP5", "M4", "AK47", "Famas", "AWP", "RPG" }, Entries("WeaponList").Select(e => e.name));
                Assert.Equal(1f, Alpha("M4"));
                Assert.Equal(0.2f, Alpha("AK47"), 3);
                play.Do("click InventoryButton", "wait 1");
                Assert.Null(GameObject.Find("InventoryPanel"));
                Assert.Equal(1f, Time.timeScale);
                Assert.True(Time.time > time + 0.9f);
            }
        }

        /// <summary>
        /// The AK47 costs 800: the confirm text shows it, and the total falls from 1000 to 200.
        /// SelectButton appears only once the weapon is owned. Selecting it makes it the current
        /// gun with 120 rounds shown.
        /// </summary>
        [Fact]
        public void ChosenEntryIsBoughtWithCashAndSelectedIntoAQuickSlot()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                play.Do("click InventoryButton", "click AK47");
                Assert.Equal("AK47", play.Text("ItemTitle"));
                Assert.Equal("Rugged assault rifle", play.Text("ItemDescription"));
                Assert.Null(GameObject.Find("SelectButton"));
                play.Do("click BuyButton");
                Assert.Equal("Cash :800", play.Text("BuyCashText"));
                play.Do("click BuyCashButton");
                Assert.Equal("200", play.Text("TotalCash"));
                Assert.Equal(1, PlayerPrefs.GetInt("AK47Purchased", 0));
                play.Do("click AK47", "click SelectButton");
                Assert.Equal("Selected", play.Text("SelectedLabel"));
                Assert.Equal(InventoryType.AK47, GameController.Instance.iv_Type);
                Assert.Contains(InventoryType.AK47, Slots());
                Assert.Equal("120", Play.Find<UIControl>("Player").Ammo.text);
            }
        }

        /// <summary>
        /// The M4 costs more than the 1000 held, so no pref is written and BuyButton stays. A
        /// health pack at 200 goes through: 1000 − 200 = 800.
        /// </summary>
        [Fact]
        public void TooLittleCashBuysNothingAndAKitCostsItsPrice()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                play.Do("click InventoryButton", "click M4", "click BuyButton", "click BuyCashButton");
                Assert.Equal("Not Enough Cash", play.Text("BuyCashText"));
                Assert.Equal("1000", play.Text("TotalCash"));
                Assert.Equal(0, PlayerPrefs.GetInt("M4Purchased", 0));
                Assert.NotNull(GameObject.Find("BuyButton"));
                play.Do("click HealthPack", "click BuyButton");
                Assert.Equal("Cash :200", play.Text("BuyCashText"));
                play.Do("click BuyCashButton");
                Assert.Equal("800", play.Text("TotalCash"));
            }
        }

        /// <summary>
        /// Slots start as MP5, Pistol. Selecting AK47 and then Famas leaves Famas, Pistol, so the
        /// first slot is replaced while Pistol stays. Selecting the already slotted Pistol changes
        /// no slot and shows 60 rounds.
        /// </summary>
        [Fact]
        public void FullQuickSlotsReplaceTheSecondAddedAndAListedWeaponTakesNoNewSlot()
        {
            using (Play play = new Play())
            {
                PlayerPrefs.SetInt("AK47Purchased", 1);
                PlayerPrefs.SetInt("FamasPurchased", 1);
                play.StartMission("Mission1");
                Assert.Equal(new[] { InventoryType.MP5, InventoryType.Pistol }, Slots());
                play.Do("click InventoryButton", "click AK47", "click SelectButton", "click Famas", "click SelectButton");
                Assert.Equal(new[] { InventoryType.Famas, InventoryType.Pistol }, Slots());
                play.Do("click Pistol", "click SelectButton");
                Assert.Equal(new[] { InventoryType.Famas, InventoryType.Pistol }, Slots());
                Assert.Equal("60", Play.Find<UIControl>("Player").Ammo.text);
            }
        }

        /// <summary>
        /// Starting opens a GameBox naming the unowned gun. Its Inventory button opens the paused
        /// panel with a PurchaseHint on the AK47 entry, listed third. Buying it clears the hint,
        /// fills a slot and undims the entry.
        /// </summary>
        [Fact]
        public void UnownedMissionGunIsAskedForAndTakesAQuickSlotOnceBought()
        {
            using (Play play = new Play())
            {
                LoadMissionTwo(play);
                play.Do("click StartButton");
                Assert.Equal("AK47", play.Text("BoxTitle"));
                Assert.Equal("Inventory", play.Text("BoxPositiveLabel"));
                play.Do("click BoxPositive");
                Assert.Null(GameObject.Find("GameBox"));
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal("AK47", GameObject.Find("PurchaseHint").transform.parent.name);
                Assert.Equal("AK47", Entries("WeaponList")[2].name);
                play.Do("click AK47", "click BuyButton", "click BuyCashButton");
                Assert.Null(GameObject.Find("PurchaseHint"));
                Assert.Contains(InventoryType.AK47, Slots());
                Assert.Equal(1f, Alpha("AK47"));
            }
        }

        [Fact]
        public void PickedMissionGunIsNotAskedFor()
        {
            using (Play play = new Play())
            {
                LoadMissionTwo(play);
                // A pick of the AK47 with amount 0 is enough for the start check to skip the box
                // and to slot the gun.
                InventorySystem.Instance.OnInventoryItemPick(InventoryType.AK47, 0);
                play.Do("click StartButton");
                Assert.Null(GameObject.Find("GameBox"));
                Assert.Contains(InventoryType.AK47, Slots());
                play.Do("click InventoryButton");
                Assert.Null(GameObject.Find("PurchaseHint"));
            }
        }

        /// <summary>
        /// The drop appears between 4.5 and 5.1 s after the kill. Walking onto it removes it, and
        /// the FlyingIcon ends hidden at InventoryButton's position. The panel then shows 1000 +
        /// 250 = 1250 cash, two health packs and a Cash gift of 250.
        /// </summary>
        [Fact]
        public void KilledEnemyDropsItemsThatWalkingOntoAddsToTheInventory()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                play.Do("click RightShoulder", "shoot Enemy(Clone) 100", "wait 4.5");
                Assert.Null(GameObject.Find("PickUp(Clone)"));
                play.Do("wait 0.6", "walk PickUp(Clone)", "wait 1");
                Assert.Null(GameObject.Find("PickUp(Clone)"));
                Image icon = GameObject.Find("Canvas").GetComponentsInChildren<Image>(true).Single(i => i.name == "FlyingIcon");
                Assert.Equal("HealthPackIcon", icon.sprite.name);
                Assert.False(icon.gameObject.activeSelf);
                Assert.Equal(GameObject.Find("InventoryButton").transform.position, icon.transform.position);
                play.Do("click InventoryButton");
                Assert.Equal("1250", play.Text("TotalCash"));
                Assert.Equal("02", Amount("ItemList", "HealthPack"));
                Assert.Equal("250", Amount("GiftList", "Cash"));
            }
        }

        [Fact]
        public void PickingAnAlreadyListedItemAddsNoSecondEntry()
        {
            using (Play play = new Play())
            {
                play.StartMission("Mission1");
                // Two cash picks of 250 give 1500 but a single Cash entry. A HealthPack pick,
                // already listed beside Bomb and DefuseKit, adds no row.
                InventorySystem.Instance.OnInventoryItemPick(InventoryType.Cash, 250);
                InventorySystem.Instance.OnInventoryItemPick(InventoryType.Cash, 250);
                InventorySystem.Instance.OnInventoryItemPick(InventoryType.HealthPack, 1);
                play.Do("click InventoryButton");
                Assert.Equal(new[] { "Cash" }, Entries("GiftList").Select(e => e.name));
                Assert.Equal(new[] { "Bomb", "DefuseKit", "HealthPack" }, Entries("ItemList").Select(e => e.name));
                Assert.Equal("1500", play.Text("TotalCash"));
            }
        }
    }
}

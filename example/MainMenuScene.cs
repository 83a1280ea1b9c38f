/*
 * Builds the main menu scene in code: a hidden holder for templates, a globals object carrying
 * game data, sound, achievements and ads, and a canvas with the mission detail box, the gun offer,
 * the assault and sniper lists, their tabs, the dialog box, the claim panel, the weapon tutorial
 * and the menu controller. The order matters: the detail box and offer exist before the lists that
 * wire into them. Both lists share one detail box, so the assault list makes its labels and
 * buttons and the sniper list finds and reuses them. Game.gameData decides which list starts
 * visible, and the tabs switch it afterwards.
 */
using System;
using Belderix;
using Belderix.Achievements;
using Belderix.Enum;
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The scene "MainMenu" as loading it would make it: the globals kept across scenes, the
    /// assault and sniper mission lists, the mission detail box, the gun offer, the free item, the
    /// dialog box.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            GameObject prefabs = Obj("Prefabs");
            // Anything built under this inactive object stays hidden; the claim panel's upgrade
            // row template goes here.
            prefabs.SetActive(false);

            GameObject globals = Obj("Globals");
            Generic generic = globals.AddComponent<Generic>();
            // SoundController reads volume and mute from Generic.Instance.gameData on every play,
            // and the data is assigned here.
            generic.gameData = Game.gameData;
            generic.ivDetail = Game.inventory;
            SoundController sound = globals.AddComponent<SoundController>();
            // Music and effects get separate AudioSources on the same object, so each keeps its
            // own volume and mute.
            Set(sound, "musicSource", globals.AddComponent<AudioSource>());
            Set(sound, "soundSource", globals.AddComponent<AudioSource>());
            // One Sound entry per SoundType, its clip looked up by the enum's name, e.g.
            // SoundType.Coins uses Game.Sound("Coins"); getClip returns the first match, so each
            // type plays exactly this clip.
            foreach (SoundController.SoundType type in Enum.GetValues(typeof(SoundController.SoundType)))
                Append(sound, "sounds", new SoundController.Sound { type = type, clip = Game.Sound(type.ToString()) });
            globals.AddComponent<AchievementsManager>();
            globals.AddComponent<AdsManager>();

            Transform canvas = UI("Canvas", null).transform;

            GameObject detailBox = UI("MissionDetailBox", canvas, false);
            GameObject offer = UI("PurchaseOffer", canvas, false);
            CustomPurchase purchase = offer.AddComponent<CustomPurchase>();
            Set(purchase, "title", Label("OfferTitle", offer.transform));
            Set(purchase, "detail", Label("OfferDetail", offer.transform));
            Set(purchase, "icon", Picture("OfferIcon", offer.transform));
            // Btn is given no label for the buy button; its text is the separate OfferBuyText
            // Label child, handed to the purchase as buyCashText.
            Button buy = Btn("OfferBuy", offer.transform, null);
            Set(purchase, "buyCashButton", buy);
            Set(purchase, "buyCashText", Label("OfferBuyText", buy.transform));
            Set(purchase, "closeButton", Btn("OfferClose", offer.transform, "Close"));

            // Only an exact Sniper game type starts with the sniper list shown; every other type
            // starts with the assault list.
            bool sniper = Game.gameData.gameType == GameType.Sniper;
            // Card arguments run name, number, title, detail, cash, xp, enemies, time, gun; so
            // Mission2 pays 800 cash and 200 xp, has 3 enemies and a time of 420, with the AK47.
            GameObject assaultList = MissionList("AssaultMissions", canvas, !sniper, detailBox, purchase,
                Card("Mission1", 1, "Mission", "Clear the yard and learn the controls", 500, 100, 2, 300, InventoryType.Pistol),
                Card("Mission2", 2, "Mission", "Stop the gang's van and bring down their helicopter", 800, 200, 3, 420, InventoryType.AK47),
                Card("Mission3", 3, "Mission", "Rescue the hostage before time runs out", 1000, 300, 1, 240, InventoryType.M4));
            GameObject sniperList = MissionList("SniperMissions", canvas, sniper, detailBox, purchase,
                Card("Sniper1", 1, "Sniper Mission", "Take out the guard, the sniper and the rocket launcher", 700, 150, 3, 300, InventoryType.AWP));
            // The mode tabs: each sets the game type its list is read in, then shows that list.
            Btn("AssaultTab", canvas, "Assault", () =>
            {
                Game.gameData.gameType = GameType.Assault;
                sniperList.SetActive(false);
                assaultList.SetActive(true);
            });
            Btn("SniperTab", canvas, "Sniper", () =>
            {
                Game.gameData.gameType = GameType.Sniper;
                assaultList.SetActive(false);
                sniperList.SetActive(true);
            });

            GameBox gameBox = DialogBox(canvas);

            GameObject claim = UI("ClaimPanel", canvas, false);
            MissionClaimInventory claimInventory = claim.AddComponent<MissionClaimInventory>();
            // Each claim entry pairs a gun with a mission number: the Famas with mission 1, the
            // RPG with mission 2.
            Append(claimInventory, "claimInventories", new MissionClaimInventory.ClaimInventory { type = InventoryType.Famas, missionNo = 1 });
            Append(claimInventory, "claimInventories", new MissionClaimInventory.ClaimInventory { type = InventoryType.RPG, missionNo = 2 });
            Set(claimInventory, "name", Label("ClaimName", claim.transform));
            Set(claimInventory, "detail", Label("ClaimDetail", claim.transform));
            Set(claimInventory, "price", Label("ClaimPrice", claim.transform));
            Set(claimInventory, "amountTitle", Label("ClaimAmountTitle", claim.transform));
            Set(claimInventory, "amount", Label("ClaimAmount", claim.transform));
            Set(claimInventory, "icon", Picture("ClaimIcon", claim.transform));
            Set(claimInventory, "upgradeGroup", UI("ClaimUpgrades", claim.transform).GetComponent<CanvasRenderer>());
            // The row template, with its Upgrade button, is built under the inactive Prefabs
            // object.
            Set(claimInventory, "upgradePrefab", UpgradeRow(prefabs.transform, true));
            Btn("ClaimButton", claim.transform, "Claim", claimInventory.OnClaimButton);

            GameObject tutorial = Obj("WeaponTutorial", canvas);
            tutorial.AddComponent<GameTutorial>();
            // The tutorial gets its component while active, so its Awake runs then; the object is
            // hidden afterwards until something turns it on.
            tutorial.SetActive(false);

            MainMenuController menu = Obj("MainMenu", canvas).AddComponent<MainMenuController>();
            menu.gameBox = gameBox;
            menu.weaponTutorial = tutorial.GetComponent<GameTutorial>();
            Set(menu, "claimInventory", claimInventory);
        }

        static MissionDetail.Mission Card(string name, int no, string title, string detail, int cash, int xp, int enemies, double time, InventoryType gun)
        {
            return new MissionDetail.Mission { No = no, Title = title, Detail = detail, Cash = cash, Xp = xp, Enemy = enemies, Time = time, Gun = gun, IsUnLocked = false };
        }

        static GameObject MissionList(string name, Transform canvas, bool active, GameObject detailBox, CustomPurchase purchase, params MissionDetail.Mission[] missions)
        {
            // The list is deactivated while being filled: components added to an inactive object
            // don't run Awake until it turns active, so MissionSelection and each MissionDetail
            // wake only after all their fields are set.
            GameObject list = UI(name, canvas);
            list.SetActive(false);
            MissionSelection selection = list.AddComponent<MissionSelection>();
            Set(selection, "purchaseDailogBox", purchase);
            Set(selection, "scrollBar", UI(name + "Scroll", list.transform).AddComponent<ScrollRect>());
            Set(selection, "parentDailog", detailBox);
            // Parallel arrays: texts[i] is the MissionSelection field and names[i] the detail box
            // label it takes, e.g. i = 3 gives cashText the DetailCash label.
            string[] texts = { "titleText", "detailText", "missionNoText", "cashText", "xpText", "enemyText", "gunText", "timeText" };
            string[] names = { "DetailTitle", "DetailText", "DetailNo", "DetailCash", "DetailXp", "DetailEnemies", "DetailGun", "DetailTime" };
            for (int i = 0; i < texts.Length; i++)
            {
                // The first list built finds nothing and creates each label; the second finds
                // them, so both selections write into the same Text objects.
                Transform existing = FindIn(detailBox, names[i]);
                Set(selection, texts[i], existing != null ? existing.GetComponent<Text>() : Label(names[i], detailBox.transform));
            }
            // Play and Close go through MissionSelection.Instance rather than this list's
            // selection, because these buttons are made only on the first call and then serve both
            // lists; the lock button gets no listener.
            Set(selection, "playButton", DetailButton(detailBox, "DetailPlay", "Play", () => MissionSelection.Instance.OnMissionClick()));
            Set(selection, "lockButton", DetailButton(detailBox, "DetailLocked", "Locked", null));
            DetailButton(detailBox, "DetailClose", "Close", () => MissionSelection.Instance.HideDailogBox());

            Transform cards = UI(name + "Cards", list.transform).transform;
            foreach (MissionDetail.Mission mission in missions)
            {
                // A title of exactly "Mission" names the card "Mission" plus its number, e.g.
                // "Mission2"; any other title, such as "Sniper Mission", gives "Sniper1" and so
                // on.
                string cardName = (mission.Title == "Mission" ? "Mission" : "Sniper") + mission.No;
                GameObject card = UI(cardName, cards);
                card.AddComponent<Image>();
                Button button = card.AddComponent<Button>();
                MissionDetail detail = card.AddComponent<MissionDetail>();
                button.onClick.AddListener(detail.OnMissionClick);
                Set(detail, "mission", mission);
                Set(detail, "filler", Picture(cardName + "Fill", card.transform));
                Set(detail, "Selector", Picture(cardName + "Selector", card.transform));
                Set(detail, "selected", Game.Art("CardSelected"));
                Set(detail, "unSelected", Game.Art("CardUnselected"));
                Set(detail, "titleText", Label(cardName + "Title", card.transform));
                Set(detail, "detailText", Label(cardName + "Detail", card.transform));
                Set(detail, "cashText", Label(cardName + "Cash", card.transform));
                Set(detail, "xpText", Label(cardName + "Xp", card.transform));
                Set(detail, "enemyText", Label(cardName + "Enemies", card.transform));
                Set(detail, "timeText", Label(cardName + "Time", card.transform));
                // The lock picture carries the Lock art and a "Locked" label as its child, and is
                // handed over as lockImage.
                Image lockImage = Picture(cardName + "Lock", card.transform, Game.Art("Lock"));
                Label(cardName + "LockText", lockImage.transform, "Locked");
                Set(detail, "lockImage", lockImage);
                Set(detail, "fillSpeed", 2f);
            }
            list.SetActive(active);
            return list;
        }

        /// <summary>The detail box is shared by both lists; its buttons are made once.</summary>
        static Button DetailButton(GameObject box, string name, string label, Action onClick)
        {
            // A button found here keeps the listener from its first creation; the label and
            // onClick of later calls are ignored.
            Transform existing = FindIn(box, name);
            return existing != null ? existing.GetComponent<Button>() : Btn(name, box.transform, label, onClick);
        }

        public static GameBox DialogBox(Transform canvas)
        {
            GameObject box = UI("GameBox", canvas, false);
            GameBox gameBox = box.AddComponent<GameBox>();
            Set(gameBox, "title", Label("BoxTitle", box.transform));
            Set(gameBox, "topBar", Label("BoxTopBar", box.transform));
            Set(gameBox, "icon", Picture("BoxIcon", box.transform));
            Set(gameBox, "detail", Label("BoxDetail", box.transform));
            // Both answer buttons start with empty labels; only the exit button has text, "X".
            Set(gameBox, "positiveButton", Btn("BoxPositive", box.transform, ""));
            Set(gameBox, "negativeButton", Btn("BoxNegative", box.transform, ""));
            Set(gameBox, "exitButton", Btn("BoxExit", box.transform, "X"));
            return gameBox;
        }

        /// <summary>An upgrade row: stat, value and bar, and a button when it can be bought.</summary>
        public static InventoryUpgrade UpgradeRow(Transform parent, bool withButton)
        {
            GameObject row = UI("UpgradeRow", parent);
            InventoryUpgrade upgrade = row.AddComponent<InventoryUpgrade>();
            // Without a button, no Upgrade child is made and upgradeButton is not assigned here.
            if (withButton) upgrade.upgradeButton = Btn("UpgradeButton", row.transform, "Upgrade");
            Set(upgrade, "_TiteText", Label("UpgradeStat", row.transform));
            Set(upgrade, "_ValueText", Label("UpgradeValue", row.transform));
            Set(upgrade, "_Filler", Picture("UpgradeBar", row.transform));
            return upgrade;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Belderix;
using Belderix.Controller;
using Belderix.Enum;
using Belderix.GamePlay;
using Belderix.Inventory;
using Belderix.Mission;
using Belderix.Missions;
using ParticleFX01;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The scene "Gameplay" as loading it would make it: the game controller, the player and its
    /// camera, the HUD and panels, the enemy templates, and a mission handler for assault missions
    /// 1 to 3 and sniper mission 1 with their actors; their waves cover every wave type.
    /// </summary>
    public static class GameplayScene
    {
        static Transform templates;
        static GameObject enemyTemplate;
        static PickUpItem pickUpTemplate;
        static GameObject bulletTemplate, hitEffectTemplate;

        public static void Build()
        {
            GameObject prefabs = Obj("Prefabs");
            prefabs.SetActive(false);
            templates = prefabs.transform;
            bulletTemplate = Obj("Bullet", templates);
            Set(bulletTemplate.AddComponent<GangsterBullet>(), "speed", 40f);
            Box(bulletTemplate, Vector3.one * 0.2f, Vector3.zero, true);
            hitEffectTemplate = Obj("HitEffect", templates);
            GameObject pickUp = Obj("PickUp", templates);
            pickUpTemplate = pickUp.AddComponent<PickUpItem>();
            Label("PickUpText", pickUp.transform, "Dropped items");
            Box(pickUp, new Vector3(1.5f, 2, 1.5f), new Vector3(0, 1, 0), true);
            enemyTemplate = Enemy("Enemy", templates, Vector3.zero, null);

            GameController controller = Obj("GameController").AddComponent<GameController>();
            GameObject player = Player();
            GameObject mainCamera = Obj("MainCamera");
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<CameraRig>();
            Obj("CameraPivot", mainCamera.transform, 0, 1.6f, -3);
            GameObject demoCamera = Obj("DemoCamera");
            demoCamera.AddComponent<Camera>();
            demoCamera.SetActive(false);

            Transform canvas = UI("Canvas", null).transform;
            GamePlayUI gameplayUI = canvas.gameObject.AddComponent<GamePlayUI>();
            GameObject hud = Hud(canvas, gameplayUI, player);
            GameObject pause = UI("PausePanel", canvas, false);
            Label("PausedText", pause.transform, "Paused");
            Btn("ResumeButton", pause.transform, "Resume", () => gameplayUI.ActiveUI(GamePlayUI.Type.Player));
            GameObject inventoryPanel = Inventory(canvas, hud);
            StartMessage startMessage = StartPanel(canvas);
            ScreenFader fader = UI("ScreenFader", canvas).AddComponent<ScreenFader>();
            Set(fader, "fader", Picture("Fader", fader.transform, null, false));
            GameBox gameBox = MainMenuScene.DialogBox(canvas);
            Dialogs(canvas);
            GameObject complete = CompleteScreen(canvas);
            GameObject fail = FailScreen(canvas);
            GoingToDie revive = UI("Revive", canvas, false).AddComponent<GoingToDie>();
            Set(revive, "Timer", Label("ReviveTimer", revive.transform));
            Set(revive, "watchVideo", Btn("WatchVideo", revive.transform, "Watch video to revive"));
            RewardPanel(canvas);

            Group(gameplayUI, GamePlayUI.Type.Player, new[] { hud }, new[] { pause });
            Group(gameplayUI, GamePlayUI.Type.Intro, new GameObject[0], new[] { hud, pause });
            Group(gameplayUI, GamePlayUI.Type.GamePaused, new[] { pause }, new[] { hud });
            Group(gameplayUI, GamePlayUI.Type.Inventory, new GameObject[0], new[] { pause });
            Group(gameplayUI, GamePlayUI.Type.MissionComplete, new[] { complete }, new[] { hud, pause, inventoryPanel });
            Group(gameplayUI, GamePlayUI.Type.MissionFail, new[] { fail }, new[] { hud, pause, inventoryPanel });

            GameObject tutorial = Obj("Tutorial");
            GameTutorial gameTutorial = tutorial.AddComponent<GameTutorial>();
            Append(gameTutorial, "steps", new GameTutorial.Step { type = GameTutorial.StepType.Controls, title = "Controls", detail = "Choose the shoulder your camera looks over", stepObject = ((CanvasRenderer)Get(gameplayUI, "controlsDialog")).gameObject });
            Append(gameTutorial, "steps", new GameTutorial.Step { type = GameTutorial.StepType.Fire, title = "Fire", detail = "Shoot the enemy down" });
            Append(gameTutorial, "steps", new GameTutorial.Step { type = GameTutorial.StepType.Next, title = "Next", detail = "Move to the marked point to call the next wave" });

            StartCamera intro = Obj("IntroCamera").AddComponent<StartCamera>();
            Set(intro, "mainCamera", mainCamera);
            Set(intro, "demoCamera", demoCamera);
            Set(intro, "mainPlayer", player);
            Set(intro, "startPoint", Point("IntroStart", null, 0, 20, -40));
            Set(intro, "endPoint", Point("IntroEnd", null, 0, 2, -5));
            Set(intro, "startMessage", startMessage);
            Set(intro, "cameraSpeed", 10f);

            World(canvas);
            GameObject indicator = Obj("Indicator");
            indicator.tag = "Indicator";
            Box(indicator, new Vector3(2, 2, 2), new Vector3(0, 1, 0), true);
            indicator.SetActive(false);
            MissionRescueVehicle vehicle = RescueVehicle(hud);
            Transform vehicleStart = Point("VehicleStart", null, 30, 0, -20);
            Transform vehicleStop = Point("VehicleStop", null, 6, 0, 5);

            List<MissionHandler> missions = new List<MissionHandler>(new MissionHandler[21]);
            missions[0] = MissionOne(indicator, vehicle, vehicleStart, vehicleStop);
            missions[1] = MissionTwo(indicator);
            missions[2] = MissionThree(indicator);
            missions[20] = SniperOne(indicator, vehicle, vehicleStart, vehicleStop);

            controller.mainPlayer = player;
            controller.mainCamera = mainCamera;
            controller.gameBox = gameBox;
            Set(controller, "goingToDie", revive);
            Set(controller, "missions", missions);
        }

        static void Group(GamePlayUI ui, GamePlayUI.Type type, GameObject[] active, GameObject[] deactive)
        {
            System.Type groupType = typeof(GamePlayUI).GetNestedType("UIGroup", BindingFlags.NonPublic);
            Append(ui, "_UIList", New(groupType, "name", type.ToString(), "type", type,
                "activeList", active.Select(o => o.GetComponent<CanvasRenderer>()).ToList(),
                "deactiveList", deactive.Select(o => o.GetComponent<CanvasRenderer>()).ToList()));
        }

        static GameObject Player()
        {
            GameObject player = Obj("Player");
            player.tag = "Player";
            player.layer = PlayerLayer;
            Box(player, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
            player.AddComponent<Animator>();
            player.AddComponent<Health>();
            player.AddComponent<AnimStates>();
            player.AddComponent<Hitmark>();
            CoverSystemControl cover = player.AddComponent<CoverSystemControl>();
            cover.CastLayer = 1 << CoverLayer;
            cover.CoverDetector = Point("CoverDetector", player.transform, 0, 1, 0.6f);
            cover.CoverDetectorLeft = Point("CoverDetectorLeft", player.transform, -0.4f, 1, 0.6f);
            cover.CoverDetectorRight = Point("CoverDetectorRight", player.transform, 0.4f, 1, 0.6f);
            cover.CoverDetectorUp = Point("CoverDetectorUp", player.transform, 0, 2.2f, 0.6f);
            player.AddComponent<UIControl>();
            IKControl ik = player.AddComponent<IKControl>();
            ik.ikActive = true;
            ik.rightHandObj = Point("RightHandGoal", player.transform, 0.3f, 1.2f, 0.5f);
            ik.leftHandObj = Point("LeftHandGoal", player.transform, -0.2f, 1.2f, 0.7f);
            ik.lookObj = Point("LookGoal", player.transform, 0, 1.6f, 10);
            player.AddComponent<InputControl>();
            return player;
        }

        static GameObject Hud(Transform canvas, GamePlayUI gameplayUI, GameObject player)
        {
            GameObject hud = UI("HUD", canvas, false);
            Transform t = hud.transform;
            ProgressUI kills = UI("KillCounter", t).AddComponent<ProgressUI>();
            Set(kills, "progressText", Label("Kills", kills.transform));
            Set(gameplayUI, "enemyKill", kills);
            UIControl ui = player.GetComponent<UIControl>();
            Set(ui, "healthText", Label("Health", t));
            Set(ui, "healthFiller", Picture("HealthBar", t));
            ui.Ammo = Label("Ammo", t);
            ui.Magazine = Label("Magazine", t);
            Btn("InventoryButton", t, "Inventory");
            Btn("PauseButton", t, "Pause", gameplayUI.OnPausedButtonClick);
            UI("QuickSlots", t);
            UI("PickedItems", t);
            Set(gameplayUI, "genericButton", Btn("GenericButton", t, "Get In", gameplayUI.OnGenericButtonClick, false));
            Label("EscapeHint", t, "Get in the car to escape").gameObject.SetActive(false);
            GameObject reload = UI("Reloading", t, false);
            Label("ReloadingText", reload.transform, "Reloading...");
            Set(gameplayUI, "reloading", reload.GetComponent<CanvasRenderer>());
            GameObject reloadHint = UI("ReloadHint", t, false);
            Label("ReloadHintText", reloadHint.transform, "Tap to reload");
            Set(gameplayUI, "reloadHints", reloadHint);

            GameObject message = UI("MessageBox", canvas, false);
            Set(gameplayUI, "msgBox", message);
            Set(gameplayUI, "msgTitle", Label("MessageTitle", message.transform));
            Set(gameplayUI, "msgText", Label("MessageText", message.transform));
            GameObject timer = UI("Timer", canvas, false);
            Set(gameplayUI, "TimerObject", timer);
            Set(gameplayUI, "timerText", Label("TimerText", timer.transform));
            GameObject controls = UI("ControlsDialog", canvas, false);
            Label("ControlsText", controls.transform, "Which shoulder?");
            Btn("LeftShoulder", controls.transform, "Left", () => gameplayUI.SwitchShoulder(false));
            Btn("RightShoulder", controls.transform, "Right", () => gameplayUI.SwitchShoulder(true));
            Set(gameplayUI, "controlsDialog", controls.GetComponent<CanvasRenderer>());
            return hud;
        }

        static GameObject Entry(string name, bool withButton)
        {
            GameObject entry = UI(name, templates);
            entry.AddComponent<Image>();
            if (withButton) entry.AddComponent<Button>();
            InventoryItem item = entry.AddComponent<InventoryItem>();
            Set(item, "nameText", Label("EntryName", entry.transform));
            Set(item, "amountText", Label("EntryAmount", entry.transform));
            Set(item, "amountTitleText", Label("EntryAmountTitle", entry.transform));
            Set(item, "icon", Picture("EntryIcon", entry.transform));
            return entry;
        }

        static GameObject Inventory(Transform canvas, GameObject hud)
        {
            GameObject panel = UI("InventoryPanel", canvas, false);
            Transform p = panel.transform;
            InventorySystem system = UI("InventorySystem", canvas).AddComponent<InventorySystem>();
            Set(system, "playerInventoryObj", panel);
            Set(system, "totalCash", Label("TotalCash", p));
            foreach (InventoryGroup group in new[] { InventoryGroup.Weapon, InventoryGroup.Item, InventoryGroup.Gift })
                Append(system, "ivGroups", New(typeof(InventorySystem.ivGroup), "name", group.ToString(), "type", group,
                    "InstantiateObj", Entry(group + "Entry", true), "uiParrent", UI(group + "List", p).transform));
            Set(system, "ivSelector", Picture("Selector", p, null, false));
            Set(system, "quickCanvasTransform", FindIn(hud, "QuickSlots"));
            Set(system, "quickItemPrefab", Entry("QuickSlot", false));
            system.quickSeconday = InventoryType.Pistol;
            Set(system, "pickUpInventoryObj", FindIn(hud, "PickedItems").gameObject);
            Set(system, "pickObject", Entry("PickEntry", false));
            Set(system, "vCanvasTransform", UI("VehicleList", p).GetComponent<CanvasRenderer>());
            Set(system, "vItemPrefab", UI("VehicleEntry", templates).AddComponent<vItem>());
            GameObject hint = UI("PurchaseHint", p, false);
            Label("PurchaseHintText", hint.transform, "Required");
            Set(system, "purchaseHits", hint.transform);
            Set(system, "ivButton", FindIn(hud, "InventoryButton").GetComponent<Button>());
            Set(system, "moveImage", Picture("FlyingIcon", canvas, null, false));

            GameObject selected = UI("SelectedItem", p);
            InventorySelected inventorySelected = selected.AddComponent<InventorySelected>();
            Transform s = selected.transform;
            Set(inventorySelected, "title", Label("ItemTitle", s));
            Set(inventorySelected, "description", Label("ItemDescription", s));
            Set(inventorySelected, "amountName", Label("ItemAmountTitle", s));
            Set(inventorySelected, "amount", Label("ItemAmount", s));
            Set(inventorySelected, "icon", Picture("ItemIcon", s));
            Set(inventorySelected, "selectButton", Btn("SelectButton", s, "Select"));
            Set(inventorySelected, "buyButton", Btn("BuyButton", s, "Buy"));
            Set(inventorySelected, "selectedText", Label("SelectedLabel", s, "Selected").gameObject);
            Append(inventorySelected, "upgradeList", MainMenuScene.UpgradeRow(s, false));
            Append(inventorySelected, "upgradeList", MainMenuScene.UpgradeRow(s, false));
            Button buyCash = Btn("BuyCashButton", s, null, null, false);
            Set(inventorySelected, "buyCashButton", buyCash);
            Set(inventorySelected, "buyCashText", Label("BuyCashText", buyCash.transform));
            Set(system, "selectedItem", inventorySelected);
            Btn("CloseInventory", p, "Close", system.ShowPlayerInventory);
            Obj("InstantPurchase", canvas).AddComponent<InstantPurchase>();
            return panel;
        }

        static StartMessage StartPanel(Transform canvas)
        {
            GameObject panel = UI("StartPanel", canvas, false);
            StartMessage message = panel.AddComponent<StartMessage>();
            Set(message, "title", Label("StartTitle", panel.transform));
            Set(message, "detail", Label("StartDetail", panel.transform));
            Set(message, "Icon", Picture("StartIcon", panel.transform));
            Btn("StartButton", panel.transform, "Start", message.StartMission);
            return message;
        }

        static MessageBox PopUp(string name, Transform parent, bool withButtons = true)
        {
            GameObject box = UI(name, parent, false);
            MessageBox messageBox = box.AddComponent<MessageBox>();
            Transform panel = UI(name + "Panel", box.transform).transform;
            messageBox.headingText = Label(name + "Heading", panel);
            messageBox.instructionText = Label(name + "Text", panel);
            messageBox.displayImage = Picture(name + "Image", panel);
            messageBox.positiveButton = Btn(name + "Yes", panel, "Yes");
            messageBox.negativeButton = Btn(name + "No", panel, "No");
            messageBox.positiveButton.gameObject.SetActive(withButtons);
            messageBox.negativeButton.gameObject.SetActive(withButtons);
            return messageBox;
        }

        static void Dialogs(Transform canvas)
        {
            Dialog dialog = UI("Dialog", canvas).AddComponent<Dialog>();
            Set(dialog, "smallPopUp", PopUp("Hint", dialog.transform, false));
            Set(dialog, "largePopUp", PopUp("PopUp", dialog.transform));
            Set(dialog, "missionCall", PopUp("MissionCall", dialog.transform));
        }

        static void ResultTexts(object screen, Transform t, string prefix)
        {
            Set(screen, "missionNO", Label(prefix + "No", t));
            Set(screen, "missionDetail", Label(prefix + "Detail", t));
            Set(screen, "totalEnemies", Label(prefix + "Enemies", t));
            Set(screen, "xp", Label(prefix + "Xp", t));
            Set(screen, "cash", Label(prefix + "Cash", t));
            Set(screen, "bonusCash", Label(prefix + "Bonus", t));
            Set(screen, "time", Label(prefix + "Time", t));
            Set(screen, "completionTime", Label(prefix + "CompletionTime", t));
            Set(screen, "homeButton", Btn(prefix + "Home", t, "Home"));
            Set(screen, "replayButton", Btn(prefix + "Replay", t, "Replay"));
        }

        static GameObject CompleteScreen(Transform canvas)
        {
            GameObject screen = UI("MissionComplete", canvas, false);
            MissionCompleted completed = screen.AddComponent<MissionCompleted>();
            Label("CompleteHeading", screen.transform, "Mission Complete");
            ResultTexts(completed, screen.transform, "Complete");
            GameObject doubleReward = UI("DoubleReward", screen.transform);
            doubleReward.AddComponent<Image>();
            Set(completed, "doubleReward", doubleReward.AddComponent<Button>());
            Picture("DoubleRewardIcon", doubleReward.transform, Game.Art("VideoIcon"));
            Label("DoubleRewardLabel", doubleReward.transform, "Double Reward");
            GameObject stars = UI("Stars", screen.transform);
            Set(completed, "stars", stars.AddComponent<Animator>());
            Append(completed, "animatedList", new MissionCompleted.AnimatedObject { Obj = stars, timeDelay = 0.5f });
            return screen;
        }

        static GameObject FailScreen(Transform canvas)
        {
            GameObject screen = UI("MissionFail", canvas, false);
            MissionFailed failed = screen.AddComponent<MissionFailed>();
            Label("FailHeading", screen.transform, "Mission Failed");
            ResultTexts(failed, screen.transform, "Fail");
            return screen;
        }

        static void RewardPanel(Transform canvas)
        {
            GameObject panel = UI("RewardScreen", canvas, false);
            RewardScreen rewards = panel.AddComponent<RewardScreen>();
            GameObject item = UI("RewardItem", templates);
            item.AddComponent<Image>();
            RewardItem rewardItem = item.AddComponent<RewardItem>();
            rewardItem.itemName = Label("RewardName", item.transform, "Cash Bonus");
            rewardItem.itemImage = Picture("RewardIcon", item.transform, Game.Art("CashIcon"));
            rewardItem.prizeType = MysteryBox.Prize.cash;
            rewards.rewardItems = new List<RewardItem> { rewardItem };
            rewards.ItemsList = (RectTransform)UI("RewardList", panel.transform).transform;
            Btn("CloseRewards", panel.transform, "Close", rewards.Close);
        }

        /// <summary>Scene pieces every mission shares: walls, the cover trigger, a crate, a
        /// temporary enemy and a spinning effect.</summary>
        static void World(Transform canvas)
        {
            GameObject lowWall = Obj("LowWall", null, -20, 0, 20);
            lowWall.layer = CoverLayer;
            Box(lowWall, new Vector3(4, 1.5f, 0.5f), new Vector3(0, 0.75f, 0));
            Point("LowWallSpot", null, -20, 0, 18.75f);
            GameObject highWall = Obj("HighWall", null, -30, 0, 20);
            highWall.layer = CoverLayer;
            Box(highWall, new Vector3(4, 3, 0.5f), new Vector3(0, 1.5f, 0));
            Point("HighWallSpot", null, -30, 0, 18.75f);
            GameObject coverTrigger = Obj("CoverTrigger", null, -20, 0, 17.5f);
            Box(coverTrigger, Vector3.one, new Vector3(0, 0.5f, 0), true);
            Set(coverTrigger.AddComponent<TriggerAction>(), "action", TriggerAction.Type.CloseCover);

            GameObject crate = Obj("Crate", null, -5, 0, 5);
            crate.AddComponent<Animator>();
            Box(crate, Vector3.one, new Vector3(0, 0.5f, 0), true);
            MysteryBox box = crate.AddComponent<MysteryBox>();
            box.prize = MysteryBox.Prize.cash;
            box.prizeModel = Obj("CratePrize", crate.transform, 0, 1, 0);
            Label("CratePrizeText", box.prizeModel.transform, "Cash");
            box.prizeSprite = Game.Art("CashIcon");
            box.description = "A bundle of cash";
            box.uniqueId = "Crate1";

            GameObject tempEnemy = Obj("TempEnemy", null, -8, 0, 25);
            tempEnemy.layer = EnemyLayer;
            tempEnemy.AddComponent<Animator>();
            Box(tempEnemy, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
            tempEnemy.AddComponent<Hitmark>();
            tempEnemy.AddComponent<Health>();
            TDKAI_Manager manager = tempEnemy.AddComponent<TDKAI_Manager>();
            manager.TemporaryAI = true;
            manager.Tracker = Label("TempEnemyTracker", canvas, "Enemy ahead").gameObject;

            Obj("Rotator", null, 0, 0, 50).AddComponent<Rotating>().rotationSpeed = new Vector3(0, 90, 0);
        }

        static MissionRescueVehicle RescueVehicle(GameObject hud)
        {
            GameObject car = Obj("RescueVehicle", null, 50, 0, -50);
            car.AddComponent<NavMeshAgent>().enabled = false;
            car.AddComponent<NavMeshObstacle>();
            Box(car, new Vector3(3, 2, 5), new Vector3(0, 1, 0), true);
            MissionRescueVehicle vehicle = car.AddComponent<MissionRescueVehicle>();
            GameObject marker = Obj("VehicleMarker", car.transform, 0, 3, 0);
            Label("VehicleMarkerText", marker.transform, "Your ride");
            marker.SetActive(false);
            Set(vehicle, "indicatorPoint", marker);
            Set(vehicle, "audioSource", car.AddComponent<AudioSource>());
            Set(vehicle, "siren", Game.Sound("Siren"));
            Set(vehicle, "help", Game.Sound("Help"));
            Set(vehicle, "escapeHint", FindIn(hud, "EscapeHint").gameObject);
            return vehicle;
        }

        /// <summary>An enemy soldier: hit box, agent, health, brain, model with animator, gun.</summary>
        static GameObject Enemy(string name, Transform parent, Vector3 position, Transform waypoints)
        {
            GameObject enemy = Obj(name, parent, position.x, position.y, position.z);
            enemy.layer = EnemyLayer;
            Box(enemy, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
            enemy.AddComponent<Hitmark>();
            enemy.AddComponent<NavMeshAgent>();
            Health health = enemy.AddComponent<Health>();
            TDKAI_Brain brain = enemy.AddComponent<TDKAI_Brain>();
            GameObject model = Obj("Model", enemy.transform);
            model.AddComponent<Animator>();
            GameObject gun = Obj("Gun", enemy.transform, 0.3f, 1.3f, 0.4f);
            WeaponInfo weapon = gun.AddComponent<WeaponInfo>();
            weapon.bulletspawn = Point("Muzzle", gun.transform, 0, 0, 0.5f);
            weapon.gunShot = Game.Sound("GunShot");
            weapon.EmptyShot = Game.Sound("EmptyShot");
            brain.health = health;
            brain.Player = model.transform;
            brain.Gun = gun.transform;
            brain.HandPosition = Point("Hand", model.transform, 0.3f, 1.3f, 0.4f);
            brain.GunIsRifle = true;
            brain.DistanceToWaypoint = 0.25f;
            brain.wanderRadius = 10;
            brain.wanderTimer = 5;
            brain.waypointParent = waypoints;
            Set(brain, "hitMask", (LayerMask)(1 << PlayerLayer));
            Set(brain, "itemsPrefab", pickUpTemplate);
            Set(brain, "items", new List<InventoryType> { InventoryType.Cash, InventoryType.HealthPack });
            return enemy;
        }

        static GangsterGunner Gunner(string name, Transform parent, float damage)
        {
            GameObject go = Obj(name, parent, 0, -1, 0);
            go.AddComponent<Animator>();
            GangsterGunner gunner = go.AddComponent<GangsterGunner>();
            Set(gunner, "bullet", bulletTemplate);
            Set(gunner, "hitEffect", hitEffectTemplate);
            Set(gunner, "missEffect", hitEffectTemplate);
            Set(gunner, "bulletspawn", Point(name + "Muzzle", go.transform, 0, 0, 1));
            Set(gunner, "fireSound", Game.Sound("GunnerShot"));
            Set(gunner, "audioSource", go.AddComponent<AudioSource>());
            Set(gunner, "hitMask", (LayerMask)(1 << PlayerLayer));
            Set(gunner, "fireRate", 0.5f);
            Set(gunner, "spreadRange", 1f);
            Set(gunner, "damage", damage);
            return gunner;
        }

        static MissionHandler Handler(string name, GameObject indicator)
        {
            GameObject go = Obj(name);
            MissionHandler handler = go.AddComponent<MissionHandler>();
            Set(handler, "indicator", indicator);
            Set(handler, "playerStartTransform", Point(name + "Start", go.transform, 0, 0, -2));
            return handler;
        }

        static void Rescue(MissionHandler handler, MissionRescueVehicle vehicle, Transform start, Transform stop)
        {
            Set(handler, "rescueVehicle", vehicle);
            Set(handler, "vehicleStartPoint", start);
            Set(handler, "vehicleCompletePoint", stop);
        }

        static Transform Points(string name, Transform parent, params float[] xz)
        {
            Transform points = Point(name, parent, 0, 0, 0);
            for (int i = 0; i < xz.Length; i += 2) Point(name + i / 2, points, xz[i], 0, xz[i + 1]);
            return points;
        }

        static void Wave(MissionHandler handler, MissionHandler.WaveType type, float indicatorZ, Transform waypoints, params object[] spawnsAndEnemies)
        {
            MissionHandler.Wave wave = new MissionHandler.Wave
            {
                currentType = type,
                indicatorPoint = Point(handler.name + "Point" + ((System.Collections.IList)Get(handler, "waves")).Count, handler.transform, 0, 0, indicatorZ),
                wayPointParent = waypoints,
                waveEnemies = new List<MissionHandler.WaveEnemy>(),
            };
            Set(wave, "name", type.ToString());
            for (int i = 0; i < spawnsAndEnemies.Length; i += 2)
                wave.waveEnemies.Add(new MissionHandler.WaveEnemy { spawnPoint = (Transform)spawnsAndEnemies[i], enemyPrefab = (GameObject)spawnsAndEnemies[i + 1] });
            Append(handler, "waves", wave);
        }

        static MissionHandler MissionOne(GameObject indicator, MissionRescueVehicle vehicle, Transform start, Transform stop)
        {
            MissionHandler handler = Handler("Mission1Handler", indicator);
            Transform t = handler.transform;
            Rescue(handler, vehicle, start, stop);
            Transform points = Points("M1Points", t, -4, 32, 4, 32, 0, 38);
            Wave(handler, MissionHandler.WaveType.Simple, 10, points, Point("M1Spawn0", t, -4, 0, 35), enemyTemplate);
            Wave(handler, MissionHandler.WaveType.Simple, 15, points, Point("M1Spawn1", t, 4, 0, 35), enemyTemplate);

            GameObject friend = Obj("Friend", t, 3, 0, 0);
            friend.AddComponent<NavMeshAgent>();
            friend.AddComponent<Animator>();
            Box(friend, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
            friend.AddComponent<Hitmark>();
            Obj("FriendOutline", friend.transform).AddComponent<Outline>();
            GameObject label = Obj("FriendCanvas", friend.transform, 0, 2.2f, 0);
            Label("FriendName", label.transform, "Friend");
            PlayerFriend playerFriend = friend.AddComponent<PlayerFriend>();
            Set(playerFriend, "_Canvas", label.transform);
            PlayerFriend.MovementType[] moves = { PlayerFriend.MovementType.Walk, PlayerFriend.MovementType.Run, PlayerFriend.MovementType.Crouch };
            PlayerFriend.WaitType[] waits = { PlayerFriend.WaitType.Idle, PlayerFriend.WaitType.Cover, PlayerFriend.WaitType.Crouch };
            for (int i = 0; i < 3; i++)
            {
                PlayerFriend.Route route = new PlayerFriend.Route { target = Point("FriendRoute" + i, t, 3, 0, 10 * (i + 1)), movementType = moves[i], waitType = waits[i] };
                Set(route, "name", moves[i] + " to " + waits[i]);
                Append(playerFriend, "routes", route);
            }
            handler.gameObject.SetActive(false);
            return handler;
        }

        static MissionHandler MissionTwo(GameObject indicator)
        {
            MissionHandler handler = Handler("Mission2Handler", indicator);
            Transform t = handler.transform;
            Transform points = Points("M2Points", t, -4, 32, 4, 32);
            Wave(handler, MissionHandler.WaveType.Simple, 10, points, Point("M2Spawn0", t, -4, 0, 35), enemyTemplate, Point("M2Spawn1", t, 4, 0, 35), enemyTemplate);

            GameObject heli = Obj("Heli", t, 60, 20, 60);
            heli.AddComponent<ObjectHealth>();
            GangsterHeli gangsterHeli = heli.AddComponent<GangsterHeli>();
            Set(gangsterHeli, "targetPoint", Point("HeliPoint", t, 15, 8, 40));
            Set(gangsterHeli, "wings", Obj("HeliRotor", heli.transform, 0, 1.5f, 0));
            Set(gangsterHeli, "doors", Obj("HeliDoors", heli.transform));
            GameObject fire = Obj("HeliFire", heli.transform);
            fire.SetActive(false);
            Set(gangsterHeli, "destroyEffect", fire);
            GangsterGunner heliGunner = Gunner("HeliGunner", heli.transform, 2);
            heliGunner.gameObject.AddComponent<ObjectHealth>();
            Set(gangsterHeli, "gunner", heliGunner);
            heli.SetActive(false);
            Wave(handler, MissionHandler.WaveType.DestroyHeli, 15, null, null, heli);
            Wave(handler, MissionHandler.WaveType.BombPlant, 20, null);

            GameObject van = Obj("Van", t, -40, 0, 40);
            van.AddComponent<NavMeshAgent>().enabled = false;
            van.AddComponent<NavMeshObstacle>();
            GangsterVan gangsterVan = van.AddComponent<GangsterVan>();
            Set(gangsterVan, "targetPoint", Point("VanStop", t, -10, 0, 35));
            Transform vanPoints = Points("VanPoints", t, -12, 30, -8, 30);
            for (int i = 0; i < 2; i++)
            {
                GameObject attacker = Obj("Attacker" + (i + 1), van.transform, i == 0 ? -1 : 1, 0, 0);
                attacker.AddComponent<Animator>();
                GangsterAttack attack = attacker.AddComponent<GangsterAttack>();
                Set(attack, "enemy", enemyTemplate);
                Set(attack, "waypoint", vanPoints);
                Set(attack, "enemyIndex", i);
                Append(gangsterVan, "attackers", attack);
            }
            Set(gangsterVan, "gunner", Gunner("VanGunner", van.transform, 1));
            handler.gameObject.SetActive(false);
            return handler;
        }

        static MissionHandler MissionThree(GameObject indicator)
        {
            MissionHandler handler = Handler("Mission3Handler", indicator);
            Transform t = handler.transform;
            Transform points = Points("M3Points", t, -4, 32, 4, 32);
            Wave(handler, MissionHandler.WaveType.Simple, 10, points, Point("M3Spawn0", t, -4, 0, 35), enemyTemplate);
            Wave(handler, MissionHandler.WaveType.Hostage, 15, null);

            GameObject hostage = Obj("Hostage", t, 10, 0, 30);
            hostage.AddComponent<NavMeshAgent>();
            hostage.AddComponent<Animator>();
            Box(hostage, new Vector3(1.5f, 2, 1.5f), new Vector3(0, 1, 0), true);
            HostageRescue rescue = hostage.AddComponent<HostageRescue>();
            Set(rescue, "targetPoint", Point("HostageSafePoint", t, 0, 0, -5));
            Set(rescue, "animationIndex", 2);
            handler.gameObject.SetActive(false);
            return handler;
        }

        static MissionHandler SniperOne(GameObject indicator, MissionRescueVehicle vehicle, Transform start, Transform stop)
        {
            MissionHandler handler = Handler("Sniper1Handler", indicator);
            Transform t = handler.transform;
            Rescue(handler, vehicle, start, stop);
            Transform points = Points("S1Points", t, -6, 40, 6, 40);
            GameObject guard = Enemy("Guard", t, new Vector3(-6, 0, 38), points);
            GameObject sniper = Enemy("SniperEnemy", t, new Vector3(12, 6, 45), points);
            sniper.SetActive(false);
            GameObject rocket = Enemy("RpgEnemy", t, new Vector3(-12, 0, 45), points);
            rocket.SetActive(false);
            Wave(handler, MissionHandler.WaveType.BombDefuse, 10, null, null, guard);
            Wave(handler, MissionHandler.WaveType.Sniper, 15, null, null, sniper);
            Wave(handler, MissionHandler.WaveType.RPG, 20, null, null, rocket);
            // The escape: the rescue vehicle comes as this last wave starts, and getting in ends the mission.
            Wave(handler, MissionHandler.WaveType.Escape, 25, null);
            Set(handler, "OnLastWaveRescue", true);
            handler.gameObject.SetActive(false);
            return handler;
        }
    }
}

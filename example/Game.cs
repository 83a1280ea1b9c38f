using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Belderix;
using Belderix.Enum;
using Belderix.Inventory;
using Belderix.Statistics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host: the project's assets, the scene table, the start, and the player's typed commands.
    /// </summary>
    public static class Game
    {
        public static GameData gameData;
        public static InventoryDetail inventory;
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        /// <summary>A blank placeholder for missing art.</summary>
        public static Sprite Art(string name)
        {
            Sprite sprite;
            if (!sprites.TryGetValue(name, out sprite)) sprites[name] = sprite = new Sprite { name = name };
            return sprite;
        }

        /// <summary>A silent placeholder for a missing sound.</summary>
        public static AudioClip Sound(string name)
        {
            AudioClip clip;
            if (!clips.TryGetValue(name, out clip)) clips[name] = clip = new AudioClip { name = name };
            return clip;
        }

        /// <summary>Starts the game as a new process would: progress from the prefs file, the main menu.</summary>
        public static void Start(string prefsPath)
        {
            Engine.Reset();
            sprites.Clear();
            clips.Clear();
            PlayerPrefs.path = prefsPath;
            CreateAssets();
            Engine.Scenes["MainMenu"] = MainMenuScene.Build;
            Engine.Scenes["Gameplay"] = GameplayScene.Build;
            SceneManager.LoadScene("MainMenu");
            Engine.RunFrames(1);
        }

        static void CreateAssets()
        {
            gameData = ScriptableObject.CreateInstance<GameData>();
            gameData.gameType = GameType.Assault;
            gameData.detail.SoundOnIcon = Art("SoundOn");
            gameData.detail.SoundOffIcon = Art("SoundOff");
            gameData.detail.totalMissions = 3;
            gameData.gameStats.Add(new StatsData { type = Belderix.Statistics.Type.EnemyKill });
            gameData.gameStats.Add(new StatsData { type = Belderix.Statistics.Type.SurvivalTime });
            gameData.vehicleList.Add(new Belderix.Inventory.Vehicle.Detail { Purchased = true });

            inventory = ScriptableObject.CreateInstance<InventoryDetail>();
            inventory.ivList = new List<Details>
            {
                Weapon(InventoryType.Pistol, "Pistol", "Light sidearm, quick to draw", 60, 0, true),
                Weapon(InventoryType.MP5, "MP5", "Compact submachine gun", 90, 0, true),
                Weapon(InventoryType.AK47, "AK47", "Rugged assault rifle", 120, 800, false),
                Weapon(InventoryType.Famas, "Famas", "Burst-fire bullpup rifle", 90, 1200, false),
                Weapon(InventoryType.M4, "M4", "Accurate carbine", 120, 5000, false),
                Weapon(InventoryType.AWP, "AWP", "Long range sniper rifle", 20, 1500, false),
                Weapon(InventoryType.RPG, "RPG", "Rocket launcher", 4, 3000, false),
                Item(InventoryType.Bomb, "Bomb", "Plant it on the target point", "Bomb", 1, 1, 300, InventoryGroup.Item),
                Item(InventoryType.DefuseKit, "Defuse Kit", "Defuses an enemy bomb", "Kit", 1, 1, 300, InventoryGroup.Item),
                Item(InventoryType.HealthPack, "Health Pack", "Brings you back to full health", "Packs", 1, 1, 200, InventoryGroup.Item),
                Item(InventoryType.Cash, "Cash", "Money for weapons and upgrades", "Cash", 0, 250, 0, InventoryGroup.Gift),
            };
        }

        static Details Weapon(InventoryType type, string name, string text, int ammo, int price, bool isDefault)
        {
            Details details = Item(type, name, text, "Ammo", ammo, ammo / 2, price, InventoryGroup.Weapon);
            details.IsDefault = isDefault;
            details.IsUpgrade = true;
            details.inappSKU = type.ToString().ToLower() + "_pack";
            details.upgradeList.Add((Details.Upgrade)Build.New(typeof(Details.Upgrade), "type", Details.UpgradeType.Damage, "value", 30, "Icon", Art("DamageIcon")));
            details.upgradeList.Add((Details.Upgrade)Build.New(typeof(Details.Upgrade), "type", Details.UpgradeType.FireRate, "value", 40, "Icon", Art("FireRateIcon")));
            return details;
        }

        static Details Item(InventoryType type, string name, string text, string amountTitle, int amount, int pickAmount, int price, InventoryGroup group)
        {
            return new Details
            {
                name = name,
                type = type,
                uiGroup = group,
                weaponShortDetails = text,
                amountTitle = amountTitle,
                amount = amount,
                pickAmount = pickAmount,
                priceInCash = price,
                ivSprite = Art(type + "Icon"),
            };
        }

        /// <summary>Runs one typed command; what it shows goes to output.</summary>
        public static void Command(string line, TextWriter output)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            try
            {
                // The player's input acts in a frame's Update, after the Starts that are due.
                if (words[0] == "click" || words[0] == "walk" || words[0] == "shoot") Engine.RunStarts();
                switch (words[0])
                {
                    case "click": Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1, output); break;
                    case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "walk": Walk(words[1], output); break;
                    case "shoot": Shoot(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), output); break;
                    case "screen": Screen(output); break;
                    default: output.WriteLine("unknown command: " + words[0] + " (click, wait, walk, shoot, screen)"); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                output.WriteLine("usage: click NAME [N] | wait SECONDS | walk NAME | shoot NAME DAMAGE | screen");
            }
        }

        /// <summary>The active object of that name; of several, the Nth in the order screen lists them.</summary>
        static GameObject Find(string name, TextWriter output, int index = 1)
        {
            GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ElementAtOrDefault(index - 1);
            if (go == null) output.WriteLine(index == 1 ? "nothing active is named " + name : "fewer than " + index + " active objects are named " + name);
            return go;
        }

        /// <summary>Runs a player's action as the engine runs a handler: an exception is logged.</summary>
        static void Act(Action action)
        {
            try { action(); }
            catch (Exception e) { Engine.Errors.Add(e.ToString()); Console.WriteLine("Exception: " + e); }
        }

        static void Click(string name, int index, TextWriter output)
        {
            GameObject go = Find(name, output, index);
            if (go == null) return;
            Button button = go.GetComponent<Button>();
            if (button == null) output.WriteLine(name + " is not a button");
            else if (!button.interactable) output.WriteLine(name + " is locked");
            else Act(() => button.onClick.Invoke());
            Engine.RunFrames(1);
        }

        static void Walk(string name, TextWriter output)
        {
            GameObject target = Find(name, output);
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (target == null) return;
            if (player == null) { output.WriteLine("there is no player here"); return; }
            player.transform.position = target.transform.position;
            Engine.RunFrames(2);
        }

        static void Shoot(string name, float damage, TextWriter output)
        {
            // Of several with that name (copies of one template), the player aims at one still standing.
            GameObject go = null;
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                Health health = t.GetComponent<Health>();
                if (t.name == name && (go == null || health != null && health.health >= 1 && go.GetComponent<Health>()?.health < 1)) go = t.gameObject;
            }
            if (go == null) { output.WriteLine("nothing active is named " + name); return; }
            Hitmark hitmark = go.GetComponentInChildren<Hitmark>();
            ObjectHealth objectHealth = go.GetComponent<ObjectHealth>();
            if (hitmark != null) Act(() => hitmark.ApplyDamage(damage));
            else if (objectHealth != null) Act(() => objectHealth.TakeDamage(new Damage { value = damage, weapon = GameController.Instance.iv_Type }));
            else output.WriteLine(name + " cannot be shot");
            Engine.RunFrames(1);
        }

        /// <summary>The renderer's stand-in: the active texts on screen, one a line.</summary>
        static void Screen(TextWriter output)
        {
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                Vector3 p = text.transform.position;
                if (Math.Abs(p.x) > UnityEngine.Screen.width / 2 || Math.Abs(p.y) > UnityEngine.Screen.height / 2) continue;
                if (!string.IsNullOrEmpty(text.text)) output.WriteLine(text.name + ": " + text.text);
            }
        }
    }
}

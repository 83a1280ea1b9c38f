/*
 * Holds the game's shared settings and progress in a ScriptableObject asset: game type, menu and
 * audio settings, vehicle details, statistics and purchasable SKUs. Most properties read and write
 * the nested MainMenuDetails object directly and persist nothing. Mission progress is also kept in
 * PlayerPrefs: assault progress under UnlockedMission, copied into detail by SetUnlockedMission,
 * and sniper progress only under SniperMission.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belderix.Inventory.Vehicle;
using Belderix.Statistics;

namespace Belderix
{
    [CreateAssetMenu(menuName = "GameData", fileName = "GameData")]
    public class GameData : ScriptableObject
    {
        public Belderix.Enum.GameType gameType;

        public PlayerType playerType;
        public MainMenuDetails detail;
        public List<Detail> vehicleList;

        [Header("---Statistic----")]
        [Space]

        public List<StatsData> gameStats;
        [Header("........SKUs .....")]
        public List<string> gameSKU;

        public GameData()
        {
            vehicleList = new List<Detail>();
            // These starting values are replaced by the asset's serialized data when Unity loads
            // it.
            gameSKU = new List<string> { "remove_ads" };
        }

       
        
        public void UpdateStatistics(Statistics.Type _dataType, int addValue)
        {
            // Only the first entry whose type matches receives the value; later duplicates are
            // skipped and an unmatched type changes nothing.
            foreach (var sts in gameStats)
            {
                if (sts.type == _dataType)
                {
                    sts.AddValue(addValue);
                    return;
                }
            }
        }

        ///Graphics Settings Methods...
        public Belderix.Enum.GraphicsSettings GetGraphicsSettingsLevel() { return detail.graphicsSettings; }
        public void SetGraphicsSettingsLevel(Belderix.Enum.GraphicsSettings _graphicsSettings)
        {
            detail.graphicsSettings = _graphicsSettings;
        }

        ///Mission Level 

        public int UnlockedMission
        {
            get
            {
                // Any game type other than Assault reads the sniper progress from PlayerPrefs.
                return gameType == Belderix.Enum.GameType.Assault ? detail.unlockedMission : SniperMission;
            }
        }

        /// <summary>
        /// Sniper completions go to SniperMission. Assault ones unlock the next mission only when
        /// no is at least UnlockedMission, which follows gameType, and below TotalMissions. With 20
        /// total and 5 unlocked, completing 5 unlocks 6, while completing 4 or 20 changes nothing.
        /// </summary>
        public void MissionCompleted(int no, bool isSniper = false)
        {
            if (isSniper)
            {
                SniperMission = no;
                return;
            }

            if (no >= UnlockedMission && no < TotalMissions)
            {
                detail.unlockedMission++;
                PlayerPrefs.SetInt("UnlockedMission", detail.unlockedMission);
            }
        }

        public int SniperMission
        {
            get
            {
                return PlayerPrefs.GetInt("SniperMission", 1);
            }

            set
            {
                // Stores the next mission to unlock, one past the completed number, and never goes
                // down: with 3 stored, completing 3 stores 4 and completing 2 stores nothing.
                if (value >= SniperMission)
                    PlayerPrefs.SetInt("SniperMission", value + 1);
            }
        }

        public void SetUnlockedMission()
        {
            // Reads 1 when the key was never written; detail.unlockedMission matches PlayerPrefs
            // only after this runs.
            detail.unlockedMission = PlayerPrefs.GetInt("UnlockedMission", 1);
        }

        public int TotalMissions { get { return detail.totalMissions; } }

        public MissionDetail.Mission SelectedMission
        {
            get
            {
                return detail.selectedMission;
            }
            set
            {
                detail.selectedMission = value;
            }
        }

        public float SensitivityValue
        {
            get
            {
                return detail.sensitivityValue;
            }
            set
            {
                detail.sensitivityValue = value;
            }
        }

        public bool IsSoundOn
        {
            get
            {
                return detail.isSoundsON;
            }
            set
            {
                detail.isSoundsON = value;
            }
        }

        public bool IsMusicOn
        {
            get
            {
                return detail.isMusicON;
            }
            set
            {
                detail.isMusicON = value;
            }

        }

        public float SoundVolume
        {
            get
            {
                return detail.soundsVolume;
            }
            set
            {
                detail.soundsVolume = value;
            }
        }

        public float MusicVolume
        {
            get
            {
                return detail.musicVolume;
            }
            set
            {
                detail.musicVolume = value;
            }
        }

        public Sprite getSoundIcon(bool isOn)
        {
            if (isOn)
                return detail.SoundOffIcon;
            else
                return detail.SoundOnIcon;
        }

        ///InApp Purchase 
        public void AddSKU(string sku) { if (!gameSKU.Contains(sku)) gameSKU.Add(sku); }
        /// <summary>
        /// Returns a new array, so callers can change it without touching gameSKU.
        /// </summary>
        public string[] getGameSKU()
        {
            string[] _sku = new string[gameSKU.Count];
            for (int i = 0; i < gameSKU.Count; i++)
            {
                _sku[i] = gameSKU[i];
            }
            return _sku;
        }

        [System.Serializable]
        public class MainMenuDetails
        {
            public Sprite SoundOnIcon;
            public Sprite SoundOffIcon;
            public MissionDetail.Mission selectedMission;

            [Header("---Menu---")]
            [Space(3)]
            public bool isCollectedStartCash = false;
            [Space(3)]
            [Header("---Settings---")]
            public Belderix.Enum.GraphicsSettings graphicsSettings = Belderix.Enum.GraphicsSettings.Medium;
            /// <summary>
            /// These Range attributes only limit the inspector sliders to 0 to 1; values set
            /// through the properties above are not clamped.
            /// </summary>
            [Range(0, 1f)]
            public float soundsVolume = 1;
            [Range(0, 1f)]
            public float sensitivityValue = 1;
            [Range(0, 1f)]
            public float musicVolume = 1;
            public bool isSoundsON = true;
            public bool isMusicON = true;
            [Space(3)]
            [Header("---Missions---")]
            public int totalMissions = 1;
            public int unlockedMission = 1;
        }
    }
}

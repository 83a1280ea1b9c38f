using UnityEngine;

namespace Belderix.Achievements
{
    public enum Type
    {
        EnemyKill,
        Survive,
        WeaponPick,
        RescueMission
    }

    /// <summary>
    /// Counts each kind of achievement. The counts are kept in PlayerPrefs under "Achievement" and
    /// the kind, for example "AchievementEnemyKill".
    /// </summary>
    public class AchievementsManager : MonoBehaviour
    {
        private static AchievementsManager _instance;

        /// <summary>
        /// Null when no manager is in the scene, so callers check it first.
        /// </summary>
        public static AchievementsManager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<AchievementsManager>();
                }
                return _instance;
            }
        }

        public void UpdateAchievements(Type type, int count = 1)
        {
            string key = "Achievement" + type.ToString();
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + count);
        }
    }
}

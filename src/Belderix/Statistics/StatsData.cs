namespace Belderix.Statistics
{
    public enum Type
    {
        EnemyKill,
        SurvivalTime
    }

    /// <summary>
    /// One statistic of the game data, such as enemies killed; values add up.
    /// </summary>
    [System.Serializable]
    public class StatsData
    {
        public Type type;
        public int value;

        public void AddValue(int addValue)
        {
            value += addValue;
        }
    }
}

namespace Belderix.Enum
{
    public enum GameType
    {
        /// <summary>
        /// Assault is first, so 0 reads as assault.
        /// </summary>
        Assault,
        Sniper,
        Deadly
    }
}

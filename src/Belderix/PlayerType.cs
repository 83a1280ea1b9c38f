/*
 * The player kinds; Soldier is the only one.
 */
namespace Belderix
{
    public enum PlayerType
    {
        Soldier
    }
}

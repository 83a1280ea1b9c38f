/*
 * Three graphics quality levels, ordered from Low to High.
 */
namespace Belderix.Enum
{
    public enum GraphicsSettings
    {
        Low,
        Medium,
        High
    }
}

namespace Belderix.Enum
{
    public enum InventoryType
    {
        /// <summary>
        /// None is the first member, so an unset field means no item.
        /// </summary>
        None,
        Revolver,
        Pistol,
        MP5,
        AK47,
        M4,
        Famas,
        KrissVector,
        M249,
        AR,
        AWP48,
        AWP,
        BenelliM4,
        Remington870,
        M107,
        RPG,
        Knife,
        Bomb,
        DefuseKit,
        Cash,
        HealthPack
    }
}

namespace mastermind.hol.gamedata.models.equipment
{
    /// <summary>
    /// The body slot a piece of equipment goes in.
    /// </summary>
    public enum SlotType
    {
        Weapon = 0,
        Armor = 1,
        ARMOR = Armor,
        Body = Armor,
        Helm = 2,
        Head = Helm,
        Hand = 3,
        Foot = 4,
        Accessory = 5,
        Talisman = 6,
        TALISMAN = Talisman,
    }
}

// What the equipment inventory may be filtered by: kind, then grade.
public enum EquipFilteringType
{
    All,
    Weapon,
    Armor,
    Accessory,
    AtkRune,
    DefRune,
    HpRune,
    /// <summary>
    /// From here on the values filter by grade, not by kind.
    /// </summary>
    Grade1,
    Grade2,
    Grade3,
    Grade4,
    Grade5,
}

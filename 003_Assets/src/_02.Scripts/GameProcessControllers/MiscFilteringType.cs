// What the consumable inventory may be filtered by.
public enum MiscFilteringType
{
    All,
    Consumable,
    Food,
    Material,
    ReinforcePowder,
    EvolutionPowder,
    EvolutionStone,
    ModifyStone,
}

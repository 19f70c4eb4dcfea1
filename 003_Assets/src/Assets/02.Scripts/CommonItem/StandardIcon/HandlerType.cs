// What a standard icon shows.
public enum HandlerType
{
    None,
    Hero,
    Equipment,
    Consumable,
    Gold,
    Gem,
    Mileage,
    Stamina,
}

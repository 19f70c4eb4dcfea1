// The items of the inn's bottom menu; the menu spec names them.
public enum MenuItemType
{
    None,
    Pub,
    Lobby,
    Library,
    Blacksmith,
    Restaurant,
    TrainingRoom,
    AlchemyRoom,
    Bedroom,
    GameRoom,
    HeroInventory,
    CashShop,
    Quest,
    Guild,
    HonorShop,
}

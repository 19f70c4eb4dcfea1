// What a menu item opens; the menu spec names it.
public enum MenuItemActionType
{
    None,
    Guild,
    HeroInventory,
    Blacksmith,
    Quest,
    Restaurant,
    TrainingRoom,
    Portal,
    Library,
    GameRoom,
    AlchemyRoom,
    Bedroom,
    Pub,
    Lobby,
    CashShop,
    HonorShop,
}

// The categories of the inn's bottom menu; the menu spec names them.
public enum MenuCategoryType
{
    None,
    Inn,
    Management,
    Quest,
    Guild,
    CashShop,
}

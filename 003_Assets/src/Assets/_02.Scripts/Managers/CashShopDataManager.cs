public class CashShopDataManager
{
}

public class StoreDataManager
{
}

public class LocalStorageDataManager
{
}

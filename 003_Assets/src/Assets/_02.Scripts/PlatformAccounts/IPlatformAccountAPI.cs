namespace Assets._02.Scripts.PlatformAccounts
{
    public interface IPlatformAccountAPI
    {
    }
}

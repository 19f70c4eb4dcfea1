public class InnCustomManager
{
}

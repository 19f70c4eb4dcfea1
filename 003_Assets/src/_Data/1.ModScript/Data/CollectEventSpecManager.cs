public class CollectEventSpecManager
{
}

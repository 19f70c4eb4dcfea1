public class ClearBuffSpecManager
{
}

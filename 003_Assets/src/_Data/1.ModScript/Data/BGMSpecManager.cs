public class BGMSpecManager
{
}

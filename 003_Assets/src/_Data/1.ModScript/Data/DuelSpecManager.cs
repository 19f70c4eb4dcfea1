public class DuelSpecManager
{
}

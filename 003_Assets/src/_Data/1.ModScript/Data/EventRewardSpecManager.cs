public class EventRewardSpecManager
{
}

public class BattleInfoManager
{
}

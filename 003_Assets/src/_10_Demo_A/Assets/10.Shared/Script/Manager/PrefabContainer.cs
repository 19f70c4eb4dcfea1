public class PrefabContainer
{
}

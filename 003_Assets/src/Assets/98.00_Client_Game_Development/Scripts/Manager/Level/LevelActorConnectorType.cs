public enum LevelActorConnectorType
{
}

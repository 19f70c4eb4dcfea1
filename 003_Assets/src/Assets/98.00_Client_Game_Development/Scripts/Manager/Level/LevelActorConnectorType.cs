/// <summary>
/// The kinds of connection points of a level (LevelActorBoxConnector) where actors are placed.
/// </summary>
public enum LevelActorConnectorType
{
	SpawnPc,
	SpawnNpc,
	StartingEnemy,
	VictoryPC,
	SpawnEnemyMain,
	SpawnEnemyInit,
	MainSign,
	TreasureBox,
	EventSectionEndInit_01,
	EventSectionEndMain_01,
}

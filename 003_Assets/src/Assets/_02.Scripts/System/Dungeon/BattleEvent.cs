/// <summary>
/// An event of a dungeon battle, processed once by the BattleEventManager.
/// </summary>
public abstract class BattleEvent
{
    public StageData TargetStage { get; private set; }

    protected BattleEvent(StageData stage)
    {
        TargetStage = stage;
    }

    public abstract void Process(GameInstance gInstance);
}

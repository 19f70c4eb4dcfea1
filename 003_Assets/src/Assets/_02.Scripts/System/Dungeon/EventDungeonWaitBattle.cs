using System.Collections.Generic;

/// <summary>
/// A wave is cleared: the party stops fighting and waits for the next wave.
/// </summary>
public class EventDungeonWaitBattle : BattleEvent
{
    private EventDungeonWaitBattle(StageData stage)
        : base(stage)
    {
    }

    public static EventDungeonWaitBattle Create(StageData stage)
    {
        return new EventDungeonWaitBattle(stage);
    }

    public override void Process(GameInstance gInstance)
    {
        List<HeroActor> friends = TargetStage.LevelData.FriendActors;
        for (int i = 0; i < friends.Count; ++i)
        {
            friends[i].Status.SetIsInBattle(false);
        }

        TargetStage.LevelData.Status.SetIsSectionInBattle(false);
    }
}

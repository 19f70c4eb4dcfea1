/*
 * Starts a wave fight in one call. Every living party member and every living wave monster is
 * marked as in battle and starts its tactics. The skill buttons of the dungeon UI for the stage's
 * type are enabled, and the stage's section is flagged as in battle. Dead actors are left as they
 * are.
 */
using System.Collections.Generic;

/// <summary>
/// A wave comes in: the party and the wave's monsters start fighting.
/// </summary>
public class EventDungeonStartBattle : BattleEvent
{
    protected List<HeroActor> WaveMonsters { get; private set; }

    public EventDungeonStartBattle(StageData stage, List<HeroActor> waveMonsters)
        : base(stage)
    {
        WaveMonsters = waveMonsters;
    }

    public override void Process(GameInstance gInstance)
    {
        SetBattleStatusOfFriendActors();
        SetBattleStatusOfMonsterActors();

        // The UI controller is found by the stage type, so the buttons enabled belong to this
        // stage's dungeon kind.
        ModuleDungeonControllerProcedure.DungeonControllerByStageType(TargetStage.StageSpec.Type).GetUIController().PlayingUI.BattleUIController.EnableSkillButtons();

        TargetStage.LevelData.Status.SetIsSectionInBattle(true);
    }

    protected void SetBattleStatusOfFriendActors()
    {
        List<HeroActor> friends = TargetStage.LevelData.FriendActors;
        for (int i = 0; i < friends.Count; ++i)
        {
            if (friends[i].AmIAlive)
            {
                friends[i].Status.SetIsInBattle(true);
                friends[i].HeroData.StartTactics();
            }
        }
    }

    protected void SetBattleStatusOfMonsterActors()
    {
        // A null monster list still lets the party enter battle.
        if (WaveMonsters == null)
            return;

        for (int i = 0; i < WaveMonsters.Count; ++i)
        {
            if (WaveMonsters[i] != null && WaveMonsters[i].AmIAlive)
            {
                WaveMonsters[i].Status.SetIsInBattle(true);
                WaveMonsters[i].HeroData.StartTactics();
            }
        }
    }
}

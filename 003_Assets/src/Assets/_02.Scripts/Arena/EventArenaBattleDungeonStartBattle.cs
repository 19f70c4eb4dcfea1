/*
 * Starts an arena battle section: Process marks the friend and monster actors as in battle,
 * enables the skill buttons on the battle UI of the controller chosen by stage type, and then
 * flags the level's section as in battle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets._02.Scripts.Arena
{
    public class EventArenaBattleDungeonStartBattle : EventDungeonStartBattle
    {
        public EventArenaBattleDungeonStartBattle(StageData stage, List<HeroActor> waveMonster)
            : base(stage, waveMonster)
        {
        }

        public override void Process(GameInstance gInstance)
        {
            SetBattleStatusOfFriendActors();
            SetBattleStatusOfMonsterActors();

            ModuleDungeonControllerProcedure.DungeonControllerByStageType(TargetStage.StageSpec.Type).GetUIController().PlayingUI.BattleUIController.EnableSkillButtons();

            TargetStage.LevelData.Status.SetIsSectionInBattle(true);
        }
    }
}

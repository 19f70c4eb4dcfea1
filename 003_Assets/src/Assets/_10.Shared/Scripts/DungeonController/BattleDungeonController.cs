/*
 * Base class for battle dungeons, reacting to stage, wave and death events. A stage clear and a
 * full party wipe exclude each other through the IsStageCleared and AllPartyDied flags. A clear is
 * ignored once the wipe has been declared, and the wipe result is skipped if the stage was cleared
 * while waiting. Subclasses supply SendClearedInfo to report a clear to the server.
 */
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

// 모든 Battle 던젼의 기본 Controller
public abstract class BattleDungeonController : ModuleDungeonControllerBase
{
    // Dungeon 종류에 따른 클리어 정보 전송
    protected abstract void SendClearedInfo();

    protected BattleDungeonController() : base()
    {
    }

    public override void OnStageInit()
    {
        MainViewTargetGroupController.Instance.ScenarioDungeonView.HideWorldMap();
    }

    public override void OnStageCleared()
    {
        if (AllPartyDied == false)
        {
            // Set before the asynchronous report, so deaths that happen afterwards are no longer
            // sent to the server.
            IsStageCleared = true;

            SendClearedInfo();       // It takes time
        }
    }

    public override void OnAllWaveEnemyDied(LevelData lvData, HeroData lastEnemy)
    {
        OnWaveCleared(lastEnemy);
    }

    // 던젼 클리어
    public override void OnDungeonCleared(LevelData lvData)
    {
        MainViewTargetGroupController.Instance.ScenarioDungeonView.ShowWorldMap();
        base.OnDungeonCleared(lvData);
    }

    public override void OnPartyMemberDied(LevelData lvData, HeroData hero)
    {
        if (!IsStageCleared)
        {
            DungeonHeroDeathInfo info = new DungeonHeroDeathInfo();
            info.HeroID = hero.InstanceID;
            info.PartyID = hero.OwnerPartyID;

            // The party type sent with the death comes from the dead hero's owning party.
            PartyData partyData = GameInstance.Instance.PlayerData.PartyManager.FindByID(info.PartyID);
            info.PartyType = partyData.TargetDungeonType;

            GameInstance.Instance.Network.DungeonMission.HeroDeath(info);
            GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.TOTAL_HERO_DEATH, 1);
        }
    }

    public override void OnAllPartyMemberDied(LevelData lvData, HeroData hero)
    {
        base.StartCoroutine(WaitDead(lvData, hero));

        UIController.PlayingUI.ExitButtonControl.Hide();
    }

    private IEnumerator WaitDead(LevelData lvData, HeroData hero)
    {
        // Waits one frame at a time until the last hero's actor is actually killed before showing
        // failure.
        while (!hero.Actor.isKilled)
        {
            yield return null;
        }

        if (!IsStageCleared)
        {
            AllPartyDied = true;

            UIController.PlayingUI.ShowFailUI(lvData);
            UIController.PlayingUI.HideWaveGauge();
            UIController.PlayingUI.BattleUIController.DisableSkillButtons();

            // Waits for the death camera to finish before the coroutine ends.
            yield return StartCoroutine(cameraMoveControl.PlayDeathCamera());
        }
    }

    public override ScreenType ScreenType
    {
        get { return ScreenType.ScenarioDungeon; }
    }
}

/*
 * Drives the win and loss overlays of the arena battle dungeon screen, on top of
 * ModuleDungeonPlayingUIBase. Init runs the base setup first, then hides both result panels and
 * fills their button labels, so a battle starts with neither panel showing. ShowVictoryUI and
 * ShowFailUI each reveal one panel and hide the battle controls and the finger kick gauge; victory
 * also plays fireworks. The Hide methods only turn their panel off again and leave the battle
 * controls hidden.
 */
using AccountDataRenewal;
using Assets._02.Scripts.Arena;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ArenaBattleDungeonPlayingUI : ModuleDungeonPlayingUIBase
{
    #region Inspector Binds

    public ArenaBattleSuddenDeathUIControl SuddenDeathUIControl;

    public GameObject VictoryMessagePanel;
    
    public GameObject FailedMessagePanel;
    
    public UILabel ReturnToInnLabel;
    
    public UILabel GetRewardLabel;
    public UILabel TimerLabel;

    public GameObject ArenaTopBarObject;
    public UILabel PlayerUserName;
    public UILabel EnemyUserName;
    public UILabel PlayerUserPower;
    public UILabel EnemyUserPower;
    
    public UISprite PlayerHPGaugeSprite;
    public UISprite EnemyHPGaugeSprite;

    public GameObject ArenaUI;

    public UiArenaMatchedPlayer PlayerIntroUI;
    public UiArenaMatchedPlayer EnemyIntroUI;      
    
    #endregion

    /// <summary>
    /// The arena screen reports ScenarioDungeon rather than a screen type of its own.
    /// </summary>
    public override ScreenType ScreenType
    {
        get { return ScreenType.ScenarioDungeon; }
    }

    public override void Init(StageData stage, bool needAutoMark)
    {
        base.Init(stage, needAutoMark);

        VictoryMessagePanel.SetActive(false);
        FailedMessagePanel.SetActive(false);
        
        ReturnToInnLabel.text = ConstString.UI_PvPResultToInnButtonLabel;
        GetRewardLabel.text = ConstString.Confirm;
    }

    public override void ShowFailUI(LevelData lvData)
    {
        FailedMessagePanel.gameObject.SetActive(true);
        BattleUIController.SetActive(false);

        FingerKickGauge.Hide();
    }

    public override void ShowVictoryUI()
    {
        VictoryMessagePanel.gameObject.SetActive(true);
        BattleUIController.SetActive(false);
        
        FingerKickGauge.Hide();

        ShowFireWorks();
    }

    public override void HideVictoryUI()
    {
        VictoryMessagePanel.gameObject.SetActive(false);
    }

   
    public override void HideFailUI()
    {
        FailedMessagePanel.gameObject.SetActive(false);
    }
}

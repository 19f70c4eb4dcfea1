/*
 * Controls the in-battle screen for weekly, guerrilla and advent dungeons. Init hides both result
 * panels, sets the labels, finds the party of the first friend actor, and places the give-up and
 * rebirth buttons side by side. The Show and Hide overrides switch the result panels and the
 * battle controls. Rebirth runs in steps: ClickedRebirth opens a popup, and its callback stores
 * the gem cost in useGem. A positive cost goes straight to ConfirmRebirth, while zero first plays
 * an ad. ConfirmRebirth checks the balance and sends the request for the stage type.
 * OnServerResponse then charges the gems and revives the party.
 */
using gartaVel.Engine.Log;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class BattleDungeonPlayingUI : ModuleDungeonPlayingUIBase {
    public GameObject VictoryMessagePanel;
    public GameObject FailedMessagePanel;

    public UILabel ReturnToInnLabel;
    public UILabel RebirthLabel;
    public UILabel GetRewardLabel;

    public GameObject ReturnToInnButton;
    public GameObject RebirthButton;

    public override ScreenType ScreenType {
        get { return ScreenType.ScenarioDungeon; }
    }

    /// <summary>
    /// Shared by the popup callback, ConfirmRebirth and OnServerResponse, so the amount checked,
    /// sent and charged is the same value.
    /// </summary>
    int useGem;
    PartyData partyData;

    public override void Init( StageData stage, bool needAutoMark ) {
        base.Init( stage, needAutoMark );

        VictoryMessagePanel.SetActive(false);
        FailedMessagePanel.SetActive(false);

        ReturnToInnLabel.text = ConstString.UI_GiveUp;
        RebirthLabel.text = ConstString.UI_ScenarioDungeon_Rebirth;
        GetRewardLabel.text = ConstString.UI_BattleDungeon_GetReward;

        // Needs at least one friend actor. Its owner party's InstanceID is sent with each rebirth
        // request.
        partyData = GameInstance.Instance.PlayerData.PartyManager.FindByID( stage.LevelData.FriendActors[0].HeroData.OwnerPartyID );

        ReturnToInnButton.SetActive( true );
        RebirthButton.SetActive( true );
        // Both buttons use the give-up button's y and z, so they sit on one row at x = -160 and x
        // = 160.
        ReturnToInnButton.transform.localPosition = new Vector3( -160f, ReturnToInnButton.transform.localPosition.y, ReturnToInnButton.transform.localPosition.z );
        RebirthButton.transform.localPosition = new Vector3( 160f, ReturnToInnButton.transform.localPosition.y, ReturnToInnButton.transform.localPosition.z );
    }

    public override void ShowFailUI( LevelData lvData ) {
        FailedMessagePanel.gameObject.SetActive( true );
        BattleUIController.SetActive( false );
        FingerKickGauge.Hide();
        ExitButtonControl.Hide();
    }

    public override void ShowVictoryUI() {
        VictoryMessagePanel.gameObject.SetActive( true );
        BattleUIController.SetActive( false );
        FingerKickGauge.Hide();
        ShowFireWorks();
        ExitButtonControl.Hide();
    }

    public override void HideVictoryUI() {
        VictoryMessagePanel.gameObject.SetActive( false );
    }

    public override void HideFailUI() {
        FailedMessagePanel.gameObject.SetActive( false );
    }

    /// <summary>
    /// The second argument passed to Create is null.
    /// </summary>
    public void ClickedRebirth() {
        WinPopUpDungeonRebirth.Create(
            (int paidGem) => {
                useGem = paidGem;
                
                // For example, paidGem 0 leads to an ad, then ConfirmRebirth runs with useGem 0. A
                // paidGem of 30 skips the ad.
                if ( useGem > 0 ) {
                    ConfirmRebirth();
                }
                else {
                    UnityAdsProcedure.ShowUnityAdvertisement( true, ConfirmRebirth );
                }
            },
            null );
    }

    void ConfirmRebirth() {
        // On a short balance only the popup appears, and the rebirth button stays available.
        if ( !AccountProcedure.CanPay( CostType.Gem, useGem ) ) {
            UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
            return;
        }
            
        // A stage type other than these three sends no request, so OnServerResponse never runs,
        // yet the button changes below still happen.
        switch ( CurrentStage.StageSpec.Type ) {
            case StageType.WeeklyDungeon:
                GameInstance.Instance.Network.WeeklyDungeon.Rebirth(
                    new WeeklyDungeonRebirthInfo() { PartyID = partyData.InstanceID, UseGem = useGem },
                    () => { OnServerResponse(); } );
                break;
            case StageType.GuerrillaDungeon:
                GameInstance.Instance.Network.GuerrillaDungeon.Rebirth(
                    new GuerrillaDungeonRebirthInfo() { PartyID = partyData.InstanceID, UseGem = useGem },
                    () => { OnServerResponse(); } );
                break;
            case StageType.AdventDungeon:
                GameInstance.Instance.Network.AdventDungeon.Rebirth(
                    new AdventDungeonRebirthInfo() { PartyID = partyData.InstanceID, UseGem = useGem },
                    () => { OnServerResponse(); } );
                break;
        }

        // These run right after the request is sent, without waiting for the reply. Rebirth is
        // offered once, and the give-up button is centred and relabelled as return to inn.
        RebirthButton.SetActive( false );
        ReturnToInnButton.transform.localPosition = new Vector3( 0f, ReturnToInnButton.transform.localPosition.y, ReturnToInnButton.transform.localPosition.z );
        ReturnToInnLabel.text = ConstString.UI_BattleDungeon_ReturnToInn;
    }

    void OnServerResponse() {
        // Gems are deducted on the client only after the server responds, using the same useGem
        // that was sent.
        AccountProcedure.Pay( CostType.Gem, useGem );

        var dungeonController = ModuleDungeonControllerProcedure.DungeonControllerByStageType( CurrentStage.StageSpec.Type );
        // The death flag is reset on the controller picked for this stage type.
        dungeonController.ResetDeathFlag( true );

        // Every friend actor is revived, marked as in battle and able to use its active skill, and
        // given a rebirth effect at its position.
        foreach ( var actor in CurrentStage.LevelData.FriendActors ) {
            actor.Rebirth();
            actor.Status.SetIsInBattle( true );
            actor.Status.SetIsActiveSkillUsable( true );
            EffectProcedure.CreateRebirthEffect( CurrentStage.LevelData.LvRendering, actor.Position );
        }
        // Clears the all-dead state so the stage continues instead of staying failed.
        CurrentStage.isAllDied = false;

        BattleUIController.SetActive( true );
        BattleUIController.EnableSkillButtons();
        ShowWaveGauge();
        FingerKickGauge.Init();
        ExitButtonControl.Show();

        FailedMessagePanel.gameObject.SetActive( false );
        GameInstance.Instance.GlobalEffectSoundManager.PlayRebirthSound();
    }
}

using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// 시나리오 던전의 다른 플레이 UI
/// </summary>
public class ScenarioDungeonPlayingUI : ModuleDungeonPlayingUIBase
{
	/// <summary>
	/// 소탕 성공 UI
	/// </summary>
	public GameObject VictoryMessagePanel;

	/// <summary>
	/// 파티 전멸 UI
	/// </summary>
	public GameObject FailedMessagePanel;

	/// <summary>
	/// '여관으로' 문구(전멸 시)
	/// </summary>
	public UILabel ReturnToInnLabel;

	/// <summary>
	/// '부활' 문구
	/// </summary>
	public UILabel RebirthLabel;

	/// <summary>
	/// '보상획득' 문구
	/// </summary>
	public UILabel GetRewardLabel;

	/// <summary>
	/// 여관으로 버튼
	/// </summary>
	public GameObject ReturnToInnButton;

	/// <summary>
	/// 부활 버튼
	/// </summary>
	public GameObject RebirthButton;

	/// <summary>
	/// 유료부활에 사용된 보석개수
	/// </summary>
	private int useGem;

	/// <summary>
	/// 시나리오 던전
	/// </summary>
	public override ScreenType ScreenType
	{
		get
		{
			return global::ScreenType.ArenaBattle;
		}
	}

	/// <summary>
	/// 초기화
	/// </summary>
	/// <param name="stage"></param>
	public override void Init(StageData stage, bool needAutoMark)
	{
		base.Init(stage, needAutoMark);

		VictoryMessagePanel.SetActive(false);
		FailedMessagePanel.SetActive(false);

		// Init always restores the "give up" label and shows both buttons. A successful rebirth
		// changes both later.
		ReturnToInnLabel.text = ConstString.UI_GiveUp;
		RebirthLabel.text = ConstString.UI_ScenarioDungeon_Rebirth;
		GetRewardLabel.text = ConstString.UI_ScenarioDungeon_GetReward;

		ReturnToInnButton.SetActive(true);
		RebirthButton.SetActive(true);

		// The two buttons sit at -160 and +160 on the same y and z. The rebirth button takes its y
		// and z from the return button so the two line up.
		ReturnToInnButton.transform.localPosition = new Vector3(-160f,
			ReturnToInnButton.transform.localPosition.y,
			ReturnToInnButton.transform.localPosition.z);
		RebirthButton.transform.localPosition = new Vector3(160f,
			ReturnToInnButton.transform.localPosition.y,
			ReturnToInnButton.transform.localPosition.z);
	}

	/// <summary>
	/// 전멸 ui 보여주기
	/// </summary>
	public override void ShowFailUI(LevelData lvData)
	{
		FailedMessagePanel.gameObject.SetActive(true);
		BattleUIController.SetActive(false);
		FingerKickGauge.Hide();
		ExitButtonControl.Hide();
	}

	/// <summary>
	/// 승리 ui 보여주기
	/// </summary>
	public override void ShowVictoryUI()
	{
		VictoryMessagePanel.gameObject.SetActive(true);
		BattleUIController.SetActive(false);
		FingerKickGauge.Hide();
		ShowFireWorks();
		ExitButtonControl.Hide();
	}

	/// <summary>
	/// 승리 ui 숨기기
	/// </summary>
	public override void HideVictoryUI()
	{
		VictoryMessagePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// 실패 ui 숨기기
	/// </summary>
	public override void HideFailUI()
	{
		FailedMessagePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// 부활을 누르면 유료부활 창 오픈 
	/// </summary>
	public void ClickedRebirth()
	{
		// paidGem above zero is a paid rebirth that goes straight to ConfirmRebirth. Zero is a
		// free rebirth that waits for an ad to finish.
		WinPopUpDungeonRebirth.Create(
			paidGem =>
			{
				useGem = paidGem;

				//유료 부활이면 바로 진행
				if (useGem > 0)
				{
					ConfirmRebirth();
				}
				//무료 부활이면 광고 시청 후 진행
				else
				{
					UnityAdsProcedure.ShowUnityAdvertisement(true, ConfirmRebirth);
				}
			},
			null);
	}

	/// <summary>
	/// 부활 확정 처리.
	/// </summary>
	private void ConfirmRebirth()
	{
		// This check runs before the request. On the free path useGem is 0.
		if (AccountProcedure.CanPay(CostType.Gem, useGem) == false)
		{
			UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
			return;
		}

		var party = GameInstance.Instance.PlayerData.PartyManager.FindPartyData(PartyType.Scenario);
		GameInstance.Instance.Network.ScenarioDungeon.Rebirth(
			new ScenarioDungeonRebirthInfo()
			{
				PartyID = party.InstanceID,
				UseGem = useGem
			},
			() =>
			{
				// The death flag is reset first, then gems are taken locally. Both happen only
				// after the server call succeeds.
				ModuleDungeonControllerProcedure.DungeonControllerByStageType(CurrentStage.StageSpec.Type).ResetDeathFlag(true);

				AccountProcedure.Pay(CostType.Gem, useGem);

				// Every friend actor is revived, put back into battle, allowed to use active
				// skills again and given an effect.
				var heroActors = CurrentStage.LevelData.FriendActors;
				foreach (var actor in heroActors)
				{
					actor.Rebirth();
					actor.Status.SetIsInBattle(true);
					actor.Status.SetIsActiveSkillUsable(true);

					EffectProcedure.CreateRebirthEffect(CurrentStage.LevelData.LvRendering, actor.Position);
				}

				CurrentStage.isAllDied = false;

				BattleUIController.SetActive(true);
				BattleUIController.EnableSkillButtons();
				ShowWaveGauge();

				FingerKickGauge.Init();

				ExitButtonControl.Show();

				FailedMessagePanel.gameObject.SetActive(false);

				GameInstance.Instance.GlobalEffectSoundManager.PlayRebirthSound();

				// The rebirth button stays hidden until the next Init, so only one rebirth is
				// possible per run. The return button moves to the centre with the return label.
				RebirthButton.SetActive(false);
				ReturnToInnButton.transform.localPosition = new Vector3(0f,
					ReturnToInnButton.transform.localPosition.y,
					ReturnToInnButton.transform.localPosition.z);
				ReturnToInnLabel.text = ConstString.UI_ScenarioDungeon_ReturnToInn;
			});
	}
}

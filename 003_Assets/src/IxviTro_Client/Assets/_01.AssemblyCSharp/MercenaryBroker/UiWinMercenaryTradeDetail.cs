/*
 * Shows the full description of one mercenary request, reusing a MercenaryRequestControl for the
 * summary and a reward icon control for rewards. Return hides this window; Volunteer opens the
 * trade window for the same spec on top of it.
 */
using Inn.Network.API.Definitions.Spec;

public class UiWinMercenaryTradeDetail : UiWindow
{
	public MercenaryRequestControl RequestInfo;

	public UILabel RequestTitle;

	public UILabel ClientName;

	public UILabel DetailDescriptionLabel;

	public UILabel FixedRewardLabel;

	public UILabel RandomRewardLabel;

	public UiWinMercenaryTradeRewardIconControl RewardIconControl;

	public UILabel ReturnButtonText;

	public UILabel VolunteerButtonText;

	private MercenaryBrokerSpec tradeSpec;

	public static UiWinMercenaryTradeDetail Create(MercenaryBrokerSpec spec)
	{
		UiWinMercenaryTradeDetail uiWinMercenaryTradeDetail = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/MercenaryBroker/WinMercenaryTradeDetail") as UiWinMercenaryTradeDetail;
		uiWinMercenaryTradeDetail.tradeSpec = spec;
		uiWinMercenaryTradeDetail.Init();
		uiWinMercenaryTradeDetail.Show();
		return uiWinMercenaryTradeDetail;
	}

	private void Init()
	{
		RequestTitle.text = ConstString.UI_MercenaryBrokerTitle;
		// The client name is wrapped in brackets with its line breaks removed, so it reads on one
		// line.
		ClientName.text = string.Format("[{0}]", GameInstance.Instance.MercenaryBrokerLang.FindByName(tradeSpec.UIClientName).Replace("\n", string.Empty));
		DetailDescriptionLabel.text = GameInstance.Instance.MercenaryBrokerLang.FindByName(tradeSpec.UIClientSpeech);
		bool isAlways = false;
		// The always-on spec and the honor spec are both passed with isAlways true; any other spec
		// gets false and the grade and condition layout.
		if (GameInstance.Instance.MercenaryBrokerSpec.GetAlwaysOnListSpec() == tradeSpec || GameInstance.Instance.MercenaryBrokerSpec.GetHonorSpec() == tradeSpec)
		{
			isAlways = true;
		}
		RequestInfo.Init(tradeSpec, isAlways);
		FixedRewardLabel.text = ConstString.UI_Mercenary_FixedRewards;
		RandomRewardLabel.text = ConstString.UI_Mercenary_RandomRewards;
		ReturnButtonText.text = ConstString.UI_ReturnToMercenaryListButtonLabel;
		VolunteerButtonText.text = ConstString.UI_ApplyForTradingButtonText;
		RewardIconControl.Init(tradeSpec);
	}

	public void OnVolunteerButtonClicked()
	{
		UiWinMercenaryTrade.Create(tradeSpec, null);
	}

	public void OnReturnButtonClicked()
	{
		Hide();
	}
}

/*
 * Shows the pub commission result popup, with one path for item results and one for hero results.
 * The item path adds the SummonersKitchen-level bonuses to the base currency rewards for non-main
 * quests, and the hero path shows base values only. Both paths fill up to five reward icons, and
 * OnOK hides the window and then runs the callback given to Create.
 */
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;
public class UiWinPopUpPubCommissionResult : UiWindow
{
    public List<StandardIconDefaultHolder> RewardIcons;

    public UILabel MainTitleLabel;
    public UILabel SubTitleLabel;

    public UILabel ConfirmButtonLabel;

    public UnityEngine.GameObject IconArea;
    public UILabel NoItemLabel;

    public UILabel StaminaValue;
    public UILabel GemValue;
    public UILabel GoldValue;
    public UILabel MileageValue;

    /// <summary>
    /// Set by Create after Init and Show, and run by OnOK after the window is hidden; it may be
    /// null.
    /// </summary>
    public UiWinPopUpPubCommissionResult.CallbackDelegate OkHandler;


    public delegate void CallbackDelegate();

    void Awake()
    {
        this.ConfirmButtonLabel.text = ConstString.Confirm;
    }

    /// <summary>
    /// 임무 완료 결과를 보여주는 팝업창을 띄우는 메소드
    /// </summary>
    /// <param name="spec">임무의 Object</param>
    /// <param name="result">임무 완료 결과</param>
    /// <param name="callback">콜백</param>
    public static UiWinPopUpPubCommissionResult Create(PubRequestSpec spec, List<ItemInstance> result, UiWinPopUpPubCommissionResult.CallbackDelegate callback = null)
    {
        UiWinPopUpPubCommissionResult window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Pub/WinPopUpPubCommissionResult") as UiWinPopUpPubCommissionResult;
        window.Init(spec, result);
        window.Show();
        // The escape key triggers OnOK, so it acts like the confirm button.
        window.OkHandler = callback;
        ExternalInputController.Instance.SetEscapeKeyEvent(window.OnOK);
        return window;
    }

    public void Init(PubRequestSpec spec, List<ItemInstance> result)
    {
        var level = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.SummonersKitchen);
        this.MainTitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        this.SubTitleLabel.text = ConstString.UI_ResultWinTitle;
        this.ConfirmButtonLabel.text = ConstString.Confirm;

        // Non-main quests show base plus level bonus; for example, base gold 100 with a bonus of
        // 20 shows 120. Main quests show base values only.
        if (spec as MainQuestSpec == null)
        {
            this.StaminaValue.text = string.Format("{0:#,##0}", spec.DefaultRewardStamina + GameInstance.Instance.PubRequestSpecManager.GetAdditionalRewardStamina(level.Level));
            this.GemValue.text = string.Format("{0:#,##0}", spec.DefaultRewardGem + GameInstance.Instance.PubRequestSpecManager.GetAdditionalRewardGem(level.Level));
            this.GoldValue.text = string.Format("{0:#,##0}", spec.DefaultRewardGold + GameInstance.Instance.PubRequestSpecManager.GetAdditionalRewardGold(level.Level));
            this.MileageValue.text = string.Format("{0:#,##0}", spec.DefaultRewardHonorPoint + GameInstance.Instance.PubRequestSpecManager.GetAdditionalRewardHonorPoint(level.Level));
        }
        else
        {
            this.StaminaValue.text = string.Format("{0:#,##0}", spec.DefaultRewardStamina);
            this.GemValue.text = string.Format("{0:#,##0}", spec.DefaultRewardGem);
            this.GoldValue.text = string.Format("{0:#,##0}", spec.DefaultRewardGold);
            this.MileageValue.text = string.Format("{0:#,##0}", spec.DefaultRewardHonorPoint);
        }

        NoItemLabel.text = string.Empty;

        UpdateRewards(result);
    }

    private void UpdateRewards(List<ItemInstance> result)
    {
        // An empty result hides the icon area and shows the no-items message instead.
        if (result.Count == 0)
        {
            this.IconArea.SetActive(false);
            this.NoItemLabel.text = ConstString.UI_NoRewardItems;
        }
        else
        {
            // Clears the first five slots before filling, so RewardIcons needs at least five
            // entries and result at most as many as RewardIcons holds.
            for (int i = 0; i < 5; i++)
            {
                this.RewardIcons[i].Icon.ClearAndShowBaseBackgroundImage();
            }

            for (int i = 0; i < result.Count; i++)
            {
                RewardIcons[i].Icon.UpdateFrom(result[i], false);
            }
        }
    }

    /// <summary>
    /// 토벌 완료 결과를 보여주는 팝업창을 띄우는 메소드
    /// </summary>
    /// <param name="spec">임무의 Object</param>
    /// <param name="result">임무 완료 결과</param>
    /// <param name="callback">콜백</param>
    public static UiWinPopUpPubCommissionResult Create(PubRequestSpec spec, List<HeroData> result, UiWinPopUpPubCommissionResult.CallbackDelegate callback = null)
    {
        // This path does not register an escape handler, but OnOK still clears the escape event.
        UiWinPopUpPubCommissionResult window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Pub/WinPopUpPubCommissionResult") as UiWinPopUpPubCommissionResult;
        window.Init(spec, result);
        window.Show();
        window.OkHandler = callback;
        return window;
    }

    public void Init(PubRequestSpec spec, List<HeroData> result)
    {
        this.MainTitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        this.SubTitleLabel.text = ConstString.UI_ResultWinTitle;
        this.ConfirmButtonLabel.text = ConstString.Confirm;

        this.StaminaValue.text = spec.DefaultRewardStamina.ToString();
        this.GemValue.text = string.Format("{0:#,###}", spec.DefaultRewardGem);
        this.GoldValue.text = string.Format("{0:#,##0}", spec.DefaultRewardGold);

        this.NoItemLabel.text = string.Empty;

        // Honor points come from the spec only for main quests; other quests show 0.
        if (spec as MainQuestSpec == null)
        {
            this.MileageValue.text = "0";
        }
        else
        {
            this.MileageValue.text = string.Format("{0:#,##0}", (spec as MainQuestSpec).DefaultRewardHonorPoint);
        }

        UpdateRewards(result);
    }

    private void UpdateRewards(List<HeroData> result)
    {
        // Unlike the item path, the five slots are cleared and the fill loop runs even after an
        // empty result hides the area.
        if (result.Count == 0)
        {
            this.IconArea.SetActive(false);
            this.NoItemLabel.text = ConstString.UI_NoRewardItems;
        }

        for (int i = 0; i < 5; i++)
        {
            this.RewardIcons[i].Icon.ClearAndShowBaseBackgroundImage();
        }

        for (int i = 0; i < result.Count; i++)
        {
            RewardIcons[i].Icon.UpdateFrom(result[i], false);
        }
    }

    /// <summary>
    /// Hides the window before running OkHandler, so the callback runs with this popup already
    /// hidden.
    /// </summary>
    public void OnOK()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();
        if(OkHandler != null)
        {
            OkHandler();
        }
    }
}

/*
 * Shows a popup that totals the money rewards from a batch of mail actions, one row per currency.
 * Create pushes the window and calls Initialize, then Show. Initialize sums the TakeMoney results
 * into the rewards dictionary by currency, fills the Goods rows in a fixed order and stacks them
 * vertically. Show displays the window only when at least one row was filled, and unused rows are
 * hidden.
 */
using Inn.Client.Network.Definitions;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWinAmountOfGoodsGainedforMailBox : UiWindow
{    
    public UILabel MainTitleLabel;
    public UILabel ConfirmButtonText;

    /// <summary>
    /// There must be at least one row widget for each distinct currency received, up to five,
    /// because rows are indexed by the running count.
    /// </summary>
    public UIMailBoxGoods[] Goods;
    Dictionary<Inn.Network.API.Definitions.Types.CostType, int> rewards;

    /// <summary>
    /// Number of rows filled. It starts at zero and is never reset. Layout reads it, and Show uses
    /// it to decide whether anything is displayed.
    /// </summary>
    int numbers;

    public static UIWinAmountOfGoodsGainedforMailBox Create(MailActionResult[] rewardData)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/MailBox/WinAmountOfGoodsGainedforMailBox") as UIWinAmountOfGoodsGainedforMailBox;        
        // Initialize must run before Show, since Show checks the row count that Initialize sets.
        window.Initialize(rewardData);
        window.Show();
        ExternalInputController.Instance.ResetEscapeKeyEvent();

        return window;
    }

    public void Initialize(MailActionResult[] rewardData)
    {
        MainTitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        ConfirmButtonText.text = ConstString.Confirm;
        
        rewards = new Dictionary<CostType, int>();
        GetMoneyRewards(rewardData);

        // Fixed display order, independent of the order the results arrived in. A currency missing
        // from rewards is skipped without leaving a gap in the rows.
        List<CostType> rewardOrder = new List<CostType>() {CostType.Stamina, CostType.Money, CostType.Gem, CostType.Mileage, CostType.FriendshipPoint };
        for (int i = 0;i<rewardOrder.Count;i++)
        {            
            if (rewards.ContainsKey(rewardOrder[i]))
            {
                var value = rewards[rewardOrder[i]];
                Goods[numbers].Init(rewardOrder[i], value);
                numbers++;
            }
        }
        
        InitializePositions();
    }

    private void InitializePositions()
    {        
        // Rows are 50 units apart and centred on y=0, and the first row sits at (numbers-1)*25.
        // For example, three rows give y = 50, 0, -50, and one row gives y = 0.
        var centerPos = (numbers - 1) * 25;
        
        for (int i = 0; i < numbers; i++)
        {   
            Goods[i].gameObject.SetActive(true);
            Goods[i].gameObject.transform.localPosition = new Vector3(-240f, centerPos - (i * 50), 0f);
        }
        // Rows past the filled count are turned off, so no leftover row from the prefab stays
        // visible.
        for (int i = numbers; i < Goods.Length; i++)
        {
            Goods[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sums the Count of every TakeMoney result into rewards, keyed by the matching CostType. Gold
    /// maps to Money and CompensationMileage to Mileage. Other money types and other action types
    /// are ignored. Two gem results of 10 and 5 give one Gem entry of 15.
    /// </summary>
    private void GetMoneyRewards(MailActionResult[] rewardData)
    {
        for (int i = 0; i < rewardData.Length; i++)
        {
            if (rewardData[i].ActionType == MailActionTypes.TakeMoney)
            {
                var ret = rewardData[i].GetResult<IssueMoneyResult>();

                if (ret.MoneyType == MoneyTypes.Gem)
                {
                    if (rewards.ContainsKey(CostType.Gem))
                    {
                        rewards[CostType.Gem] += ret.Count;
                    }
                    else
                    {
                        rewards.Add(CostType.Gem, ret.Count);
                    }
                }

                else if (ret.MoneyType == MoneyTypes.Gold)
                {
                    if (rewards.ContainsKey(CostType.Money))
                    {
                        rewards[CostType.Money] += ret.Count;
                    }
                    else
                    {
                        rewards.Add(CostType.Money, ret.Count);
                    }
                }

                else if (ret.MoneyType == MoneyTypes.Stamina)
                {
                    if (rewards.ContainsKey(CostType.Stamina))
                    {
                        rewards[CostType.Stamina] += ret.Count;
                    }
                    else
                    {
                        rewards.Add(CostType.Stamina, ret.Count);
                    }
                }

                else if (ret.MoneyType == MoneyTypes.CompensationMileage)
                {
                    if (rewards.ContainsKey(CostType.Mileage))
                    {
                        rewards[CostType.Mileage] += ret.Count;
                    }
                    else
                    {
                        rewards.Add(CostType.Mileage, ret.Count);
                    }
                }

                else if (ret.MoneyType == MoneyTypes.FriendShipPoint)
                {
                    if (rewards.ContainsKey(CostType.FriendshipPoint))
                    {
                        rewards[CostType.FriendshipPoint] += ret.Count;
                    }
                    else
                    {
                        rewards.Add(CostType.FriendshipPoint, ret.Count);
                    }
                }
            }

        }
    }

    /// <summary>
    /// With no rows filled, for example when only unlisted money types arrived, the window stays
    /// hidden even though Create already pushed it.
    /// </summary>
    public override void Show()
    {
        if(numbers>0)
        base.Show();
    }
}

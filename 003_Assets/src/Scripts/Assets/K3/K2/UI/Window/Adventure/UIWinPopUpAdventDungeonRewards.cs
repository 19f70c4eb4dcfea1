/*
 * Popup listing every advent reward spec. Create pushes the prefab onto the window stack, runs
 * Init and then Show. Init sets the title and column captions and feeds all specs from the reward
 * spec manager into the list.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class UIWinPopUpAdventDungeonRewards : UiWindow
{
    public UILabel MainTitleLabel;
    public AdvenceListContent RewardList;

    public UILabel RewardStageLabel;
    public UILabel RewardAchievePointLabel;
    public UILabel RewardItemLabel;
    private List<AdventRewardSpec> allSpecs;

    public static UIWinPopUpAdventDungeonRewards Create()
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/AdventDungeon/WinPopUpAdventDungeonRewards") as UIWinPopUpAdventDungeonRewards;
        window.Init();
        window.Show();
        return window;
    }

    private void Init()
    {
        MainTitleLabel.text = ConstString.UI_AdventRewardList;
        allSpecs = GameInstance.Instance.AdventRewardSpecManager.AllSpecs;
        RewardStageLabel.text = ConstString.UI_AdventRewardStage;
        RewardAchievePointLabel.text = ConstString.UI_AdventRewardAchievePoint;
        RewardItemLabel.text = ConstString.UI_AdventRewardItem;
        AddListContents(allSpecs);
    }

    /// <summary>
    /// Public, so a caller can refill the list with another set of specs.
    /// </summary>
    public void AddListContents(List<AdventRewardSpec> specList)
    {
        // Each spec is wrapped in an AdventRewardListItem.Data and handed over as an object list,
        // keeping its order. An empty input gives an empty list.
        var tmp = new List<object>();
        for (int i = 0; i < specList.Count; ++i)
        {
            var data = new AdventRewardListItem.Data();
            data.rewardSpec = specList[i];
            tmp.Add(data);
        }
        RewardList.SetData(tmp);
    }
}

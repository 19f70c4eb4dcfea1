/*
 * Shows the alchemy room. Awake finds the alchemy level and builds the title from the management
 * spec's class name and the level's name. Create pushes the window, fills the list and shows it.
 * The list holds each spec available at the room's level, sorted by make level and paired with its
 * running work, and it is rebuilt whenever the window reopens.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// The alchemy room: what the room's level lets be made, and the works going on.
/// </summary>
public class UiWinAlchemyRoom : UiWindow
{
    public UILabel MainTitleLabel;

    public AdvenceListContent AlchemyList;

    private LevelData targetLevel;

    void Awake()
    {
        var type = LevelType.Alchemy;
        targetLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(type);

        // The spec is looked up by the level's current level and the alchemy type.
        var matchingSpec = GameInstance.Instance.InnManagementSpecManager.TryGet(targetLevel.Level, type);
        MainTitleLabel.text = GameInstance.Instance.InnManagementLang.FindByName(matchingSpec.ClassNameId) + " " +
                              GameInstance.Instance.LevelActorNameLang.FindByName(targetLevel.Spec.UiId);
    }

    public static UiWinAlchemyRoom Create()
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow(
            "UI2/Window/Alchemy/WinAlchemyRoom") as UiWinAlchemyRoom;

        win.UpdateAlchemyList();
        win.Show();
        return win;
    }

    public void UpdateAlchemyList()
    {
        var availableSpecList = GameInstance.Instance.AlchemySpecManager.AvailableSpec(targetLevel.Level);
        var works = GameInstance.Instance.PlayerData.AlchemyDataManager.GetAllWorkList();
        var alchemies = new List<object>();

        // Sorted ascending by AlchemyMakeLevel, so specs with lower make levels are listed first.
        foreach (var spec in availableSpecList.OrderBy(x => x.AlchemyMakeLevel))
        {
            alchemies.Add(new UiAlchemyItem.Data
            {
                Spec = spec,
                Labor = works.FirstOrDefault(x => x.SpecIndex == spec.UniqueID)
            });
        }

        AlchemyList.SetData(alchemies);
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(targetLevel);
    }

    protected override void OnOpenEvent(bool isByRefresh)
    {
        base.OnOpenEvent(isByRefresh);
        // Rebuilt on every open, including refreshes, so the works shown follow the current data.
        UpdateAlchemyList();
    }
}

/*
 * Controls the scenario world map view. Show refreshes every dungeon flag and its name label,
 * activates the map, reseeds the drifting clouds and sets up the advent dungeon marker from the
 * advent manager's state. Refresh pairs list entries by index, so DungeonLabels, DungeonLabelsBGs,
 * DungeonLabelsBGsDisabled and the first-stage list must line up dungeon by dungeon. Main quest
 * notice icons start hidden and are toggled by dungeon index through the public show and hide
 * methods.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using UnityEngine;

public class UiScenarioWorldMap : MonoBehaviour
{
    /// <summary>
    /// Extra width added to a label's own width when sizing its two backgrounds.
    /// </summary>
    private const int dungeonLabelBGBaseWidth = 72;

    public List<UiScenarioDungeonFlag> DungeonFlags;

    public List<GameObject> MainQuestNotis;

    public List<UILabel> DungeonLabels;
    public List<UISprite> DungeonLabelsBGs;
    public List<UISprite> DungeonLabelsBGsDisabled;

    public GameObject AdventDungeon;
    public UISprite AdventDungeonSprite;
    public UILabel AdventDungeonName;

    public List<UiScenarioWorldMapCloud> Clouds;

    private void Awake()
    {
        for (int i = 0; i < MainQuestNotis.Count; i++)
        {
            HideMainQuestNotiIcon(i);
        }
    }

    public void Show()
    {
        // Refresh runs before activation, so flags and labels are already updated when the map
        // becomes visible.
        this.Refresh();
        this.gameObject.SetActive(true);

        for (int i = 0; i < Clouds.Count; i++)
        {
            Clouds[i].Init();
        }

        // The icon and name are filled for any status other than Idle, but the marker object is
        // switched on only for InviteScene, and nothing here switches it off.
        if (GameInstance.Instance.AdventSpecManager.AdventDungeonStatus != AdventStatus.Idle)
        {
            AdventDungeonSprite.spriteName = GameInstance.Instance.AdventSpecManager.CurrentSpec.AdventStanceIcon;
            AdventDungeonName.text = GameInstance.Instance.AdventLang.FindByName(GameInstance.Instance.AdventSpecManager.CurrentSpec.AdventStanceIconName);
        }

        if(GameInstance.Instance.AdventSpecManager.AdventDungeonStatus == AdventStatus.InviteScene)
        {
            AdventDungeon.SetActive(true);
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Refresh()
    {
        var firstStageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FirstStageList;
        var manager = GameInstance.Instance.StageClearInfoManager;

        for (int i = 0; i < DungeonFlags.Count; i++)
        {
            DungeonFlags[i].Init();
        }

        for (int i = 0; i < DungeonLabels.Count; i++)
        {
            // Indexes FirstStageList by label position, so that list needs at least as many
            // entries as DungeonLabels.
            DungeonLabels[i].text = GameInstance.Instance.LocationNameLangSpec.FindByName(firstStageSpec[i].DungeonUiNameId);
        }
        for (int i = 0; i < DungeonLabels.Count; i++)
        {
            var label = DungeonLabels[i];
            var bg = DungeonLabelsBGs[i];
            var disabled = DungeonLabelsBGsDisabled[i];
            // Runs after every label got its text in the loop above. Example: a label 100 wide
            // gives both backgrounds a width of 172.
            int length = label.width + dungeonLabelBGBaseWidth;

            bg.width = length;
            disabled.width = length;
        }
    }

    public void ShowMainQuestNotiIcon(int dungeonIndex)
    {
        // dungeonIndex is used directly as a position in MainQuestNotis, with no range check.
        MainQuestNotis[dungeonIndex].SetActive(true);
    }

    public void HideMainQuestNotiIcon(int dungeonIndex)
    {
        MainQuestNotis[dungeonIndex].SetActive(false);
    }
}

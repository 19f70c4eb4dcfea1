/*
 * Opens the world map window above the main content panel and fills one item per dungeon from the
 * first-stage list; Hide destroys the window rather than keeping it.
 */
using UnityEngine;

public class UiWinScenarioWorldMap : UiWindow
{
    public UiWinScenarioWorldMapItem[] WorldItems;

    public static UiWinScenarioWorldMap Create(GameObject viewRoot)
    {
        var instance = CommonProcedure.CreateInstance<UiWinScenarioWorldMap>("UI2/Window/N01.WinScenarioDungeonWorldMap");

        CommonProcedure.SetParentWithoutRotation(viewRoot, instance.gameObject);
        // One above the content panel's depth, so the window draws over it.
        var depth = MainBaseUiPanel.Instance.PanelContents.GetComponent<UIPanel>().depth + 1;
        instance.WindowDepth = depth;
        instance.Init();

        instance.ShowWithoutAnim();

        return instance;
    }

    public void Init()
    {
        var firstStageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FirstStageList;
        // WorldItems needs at least as many entries as FirstStageList.
        for (int i = 0; i < firstStageSpec.Count; i++)
        {
            WorldItems[i].Init(firstStageSpec[i]);
        }
    }

    public override void Hide()
    {
        // Unparenting removes it from the parent at once, while Destroy only takes effect later in
        // the frame.
        this.transform.parent = null;
        Destroy(this.gameObject);
    }
}

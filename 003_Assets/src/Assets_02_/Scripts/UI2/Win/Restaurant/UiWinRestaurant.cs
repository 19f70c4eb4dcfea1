/*
 * Shows the restaurant window. Awake builds the title from the restaurant's level data. Init runs
 * from Create and again on every OnOpenEvent, and it rebuilds the cook list. UpdateCookList pairs
 * each recipe available at the current restaurant level with its running labor and passes the
 * sorted list to CookList.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Client.Network;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// 식당 UI
/// </summary>
public class UiWinRestaurant : UiWindow
{
    /// <summary>
    /// 창의 제목
    /// </summary>
    public UILabel MainTitleLabel;

    /// <summary>
    /// 쿡 목록 컨텐트
    /// </summary>
    public AdvenceListContent CookList;

    /// <summary>
    /// 각 식당의 레벨데이터
    /// </summary>
    private LevelData targetLevel;

    void Awake()
    {
        var type = Inn.Network.API.Definitions.Types.LevelType.Restaurant;
        // targetLevel is also kept for OnMoreInfoButtonClicked.
        targetLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(type);

        var matchingSpec = GameInstance.Instance.InnManagementSpecManager.TryGet(targetLevel.Level, type);
        // The title is the management class name for this level, a space, then the level actor's
        // name.
        MainTitleLabel.text = GameInstance.Instance.InnManagementLang.FindByName(matchingSpec.ClassNameId) + " " +
                              GameInstance.Instance.LevelActorNameLang.FindByName(targetLevel.Spec.UiId);
    }

    /// <summary>
    /// 윈도우 생성
    /// </summary>
    public static UiWinRestaurant Create()
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow(
            "UI2/Window/Restaurant/WinRestaurant") as UiWinRestaurant;

        win.Init();
        var spec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec;
        // The main quest dialog for OpenRestaurant is requested after Init and before the window
        // is shown.
        MainQuestDialogProcedure.ShowDialog(spec, Inn.Network.API.Definitions.Spec.MainQuestDescType.OpenRestaurant);

        win.Show();
        return win;
    }

    private void Init()
    {
        UpdateCookList();
    }

    /// <summary>
    /// 식당 목록 업데이트
    /// </summary>
    public void UpdateCookList()
    {
        var currentLevel = GameInstance.Instance.PlayerData.LevelManager
            .FindLevel(Inn.Network.API.Definitions.Types.LevelType.Restaurant).Level;
        var availableSpecList = GameInstance.Instance.RestaurantSpecManager.AvailableSpec(currentLevel);
        var cooks = new List<object>();

        for (int i = 0; i < availableSpecList.Count; i++)
        {
            var spec = availableSpecList[i];
            var dataForList = new UiRestaurantItem.Data();

            // Each list entry pairs a spec with whatever FindWorkBySpecID returns for it.
            var currentWork = GameInstance.Instance.PlayerData.RestaurantDataManager.FindWorkBySpecID(spec.UniqueIndex);

            dataForList.Spec = spec;
            dataForList.Labor = currentWork;

            cooks.Add(dataForList);
        }

        // The second call is OrderByDescending, so the final order is by UniqueIndex from high to
        // low; because LINQ ordering is stable, MakeLevel order remains only among entries with
        // equal UniqueIndex.
        cooks = cooks.OrderBy(x => (x as UiRestaurantItem.Data).Spec.MakeLevel).OrderByDescending(
                x => (x as UiRestaurantItem.Data).Spec.UniqueIndex)
            .ToList();

        CookList.SetData(cooks);
    }

    /// <summary>
    /// 상세 정보 버튼에 대한 이벤트
    /// </summary>
    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(targetLevel);
    }

    protected override void OnOpenEvent(bool isByRefresh)
    {
        base.OnOpenEvent(isByRefresh);
        // Rebuilds the list on every open or refresh, so labor added elsewhere, such as by
        // UiWinPopUpSelectCookWorker, shows up.
        Init();
    }
}

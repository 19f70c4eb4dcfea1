/// <summary>
/// The short tutorials of contents opened later (the shop, the exploration, the honor shop), as TutorialManager plays them by name.
/// Each marks its content's tutorial as done on the account, which the content reads (AccountData.Is*TutoCleared).
/// </summary>
public class SubTutorialBuilder
{
    public static TutorialData CreateShopTutorial()
    {
        return CreateSubTutorial(() => GameInstance.Instance.PlayerData.AccountData.IsShopTutoCleared = true);
    }

    public static TutorialData CreateExplorationTutorial()
    {
        return CreateSubTutorial(() => GameInstance.Instance.PlayerData.AccountData.IsExplorationTutoCleared = true);
    }

    public static TutorialData CreateHonorShopTutorial()
    {
        return CreateSubTutorial(() => GameInstance.Instance.PlayerData.AccountData.IsHonorShopTutoCleared = true);
    }

    private static TutorialData CreateSubTutorial(System.Action markCleared)
    {
        TutorialData tutorialData = new TutorialData();
        TutorialManager tutorialManager = GameInstance.Instance.TutorialManager;
        tutorialData.AddSequenceAction(delegate
        {
            markCleared();
            tutorialManager.CurrentSequenceActionCompleted();
        });
        return tutorialData;
    }
}

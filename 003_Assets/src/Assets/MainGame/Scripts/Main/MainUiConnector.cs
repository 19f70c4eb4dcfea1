using UnityEngine;

// The hub of the main UI: the window stack, the loading screen, the current screen and the UI's cameras.
public class MainUiConnector : MonoBehaviour
{
    public static MainUiConnector Instance;

    public UIRoot UiRoot;
    public UiWindowStack WindowStack;
    public LoadingScreen LoadingScreen;
    public MainSceneCameraDragHandler CameraDragHandler;
    public MainHeroDetailCameraController HeroDetailCameraController;
    public SystemMessageController SystemMessageController;

    public ScreenType CurrentView { get; set; }

    void Awake()
    {
        Instance = this;
        CurrentView = ScreenType.Inn;
    }
}

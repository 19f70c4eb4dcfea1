/*
 * Applies the saved resolution setting once at startup and then hides this debug panel's
 * GameObject. Start reads the stored level, picks a render-texture resolution and anti-aliasing
 * option on ResolutionSetting, rebuilds the render textures and deactivates itself.
 */
using UnityEngine;

public class MainDebugPanel : MonoBehaviour 
{
    static public MainDebugPanel Instance;
    public GameObject PanelContents;
    
    public bool IsLevelStatusDebugging;
    public bool IsActorPosDebugging;
    public bool IsTacticsStatusDebugging;
    public bool IsActorStatusDebugging;
    public bool IsSystemLogDebugging;
    public bool IsHeroNameDisplayDebugging;
    public UIToggle TacticsDebugToggle;
    public UIToggle PosDebugToggle;
    public UIToggle StatusDebugToggle;
    public UILabel TotalPlayTimeLabel;
    public UILabel ActualPlayTimeLabel;

    // Rendering quality
    public UILabel AntiAliasingButtonLabel;
    public UILabel ResolutionDebugButtonLabel;

    /// <summary>
    /// Values count up from zero, so Max equals 4, one past the last real option.
    /// </summary>
    public enum AntiAliasingOption : int
    {
        AA_None = 0,
        AA_2X,
        AA_4X,
        AA_8X,
        Max
    }

    /// <summary>
    /// Same layout as the anti-aliasing options: Max equals 4, one past the last resolution.
    /// </summary>
    public enum ResolutionOption : int
    {
        Res_400x640 = 0,
        Res_800x1280,
        Res_1200x1920,
        Res_1600x2560,
        Max
    }

    public int AnisoLevel = 9;
    public FilterMode FilterType = FilterMode.Trilinear;

    AntiAliasingOption AntiAliasingLevel;

    ResolutionOption ScreenResolutionOption = ResolutionOption.Res_800x1280;

    void Start()
    {
        // The stored setting comes back as a long, so the switch matches the integer levels 0, 1
        // and 2.
        long screenLevel = GameInstance.Instance.GlobalObjects.SettingHolder.GetSettingValue(SettingDataLocalStorage.SettingTypes.Resolution);
        // A level outside 0 to 2 matches no case: ResolutionSetting keeps whatever it already
        // holds, and the render textures are still recreated below.
        switch(screenLevel)
        {
            case 0:
                {
                    ResolutionSetting.ScreenResolutionOption = ResolutionSetting.ResolutionOption.Res_800x1280;
                    ResolutionSetting.AntiAliasingLevel = ResolutionSetting.AntiAliasingOption.AA_None;
                }
                break;
            case 1:
                {
                    ResolutionSetting.ScreenResolutionOption = ResolutionSetting.ResolutionOption.Res_1200x1920;
                    ResolutionSetting.AntiAliasingLevel = ResolutionSetting.AntiAliasingOption.AA_2X;
                }
                break;
            case 2:
                {
					ResolutionSetting.ScreenResolutionOption = ResolutionSetting.ResolutionOption.Res_1600x2560;
                    ResolutionSetting.AntiAliasingLevel = ResolutionSetting.AntiAliasingOption.AA_2X;
                }
                break;
        }
        // Runs after the switch so the rebuilt textures use the options just chosen.
        ResolutionSetting.RecreateRenderTextures();

        // Hiding the panel here means it starts inactive once the setting is applied.
        this.gameObject.SetActive(false);
    }
}

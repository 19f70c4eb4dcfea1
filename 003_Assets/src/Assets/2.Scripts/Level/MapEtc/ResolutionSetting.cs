/*
 * Static helpers that create and release render textures for the inn, dungeon, inn event and hero
 * detail views. Each texture is sized from the chosen resolution option and set up from the
 * anti-aliasing level. The quality presets change those two options and rebuild only the inn
 * texture; the other views pick up new options the next time their Create method runs. Each
 * Release method detaches or disables the view before freeing its texture.
 */
using UnityEngine;
using UnityEngine.Events;

public class ResolutionSetting : MonoBehaviour
{
    // AA에 대한 값은 Quality 셋팅에서 적용되기 때문에 Camera에서 바꾸는 것으로는 적용이 불가능했음.
    public enum AntiAliasingOption
    {
        /// <summary>
        /// Maps to a sample count of 1, 2, 4 or 8 on the texture in CreateRenderTexture.
        /// </summary>
        AA_None,
        AA_2X,
        AA_4X,
        AA_8X,
        Max,
    }

    public static AntiAliasingOption AntiAliasingLevel = AntiAliasingOption.AA_None;
    /// <summary>
    /// Applied to every texture built here, along with FilterType.
    /// </summary>
    public static int AnisoLevel = 9;
    public static FilterMode FilterType = FilterMode.Trilinear;

    public enum ResolutionOption
    {
        Res_400x640,
        Res_800x1280,
        Res_1200x1920,
        Res_1600x2560,
        Max,
    }

    /// <summary>
    /// Default size 800x1280 until a preset changes it.
    /// </summary>
    public static ResolutionOption ScreenResolutionOption = ResolutionOption.Res_800x1280;

    public static void RecreateRenderTextures()
    {
        // The old texture is read before the new one is handed to the view, and freed only
        // afterwards.
        RenderTexture old = GameInstance.Instance.CameraManager.InnCamera.targetTexture;
        RenderTexture cur = CreateRenderTexture( false );
        MainViewTargetGroupController.Instance.ResetViewTexture( cur , ScreenType.Inn );
        ReleaseOldTexture( old );
    }

    public static void CreateDungeonRenderTexture()
    {
        RenderTexture cur = CreateRenderTexture( false );
        MainViewTargetGroupController.Instance.ResetViewTexture( cur, ScreenType.ScenarioDungeon );
    }

    public static void ReleaseDungeonRenderTexture()
    {
        RenderTexture old = GameInstance.Instance.CameraManager.DungeonCamera.targetTexture;
        // The camera is cleared before the release, so it no longer targets the texture being
        // destroyed.
        GameInstance.Instance.CameraManager.DungeonCamera.targetTexture = null;
        ReleaseOldTexture( old );
    }

    public static void CreateInnEventRenderTexture()
    {
        RenderTexture cur = CreateRenderTexture( false );
        GameInstance.Instance.GlobalObjects.InnEventCameraControl.SetTexture(cur);
    }

    public static void ReleaseInnEventRenderTexture()
    {
        // The texture is found through the UI element that shows it. The as cast yields null for
        // anything else, and ReleaseOldTexture skips null.
        RenderTexture old = GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventControlUI.CameraTargetTexture.mainTexture as RenderTexture;
        GameInstance.Instance.GlobalObjects.InnEventCameraControl.ReleaseTexture();
        ReleaseOldTexture( old );
    }

    public static void CreateHeroDetailCameraTexture()
    {
        // The hero detail view gets a square texture, and its camera is turned on only when it has
        // one; the release turns it off first.
        RenderTexture cur = CreateRenderTexture( true );
        MainUiConnector.Instance.HeroDetailCameraController.HeroDetailCamera.enabled = true;
        MainUiConnector.Instance.HeroDetailCameraController.ResetRenderTexture(cur);
    }

    public static void ReleaseHeroDetailCameraTexture()
    {
        MainUiConnector.Instance.HeroDetailCameraController.HeroDetailCamera.enabled = false;
        RenderTexture old = GameInstance.Instance.CameraManager.HeroDetailCamera.targetTexture;
        GameInstance.Instance.CameraManager.HeroDetailCamera.targetTexture = null;
        ReleaseOldTexture( old );
    }

    static void ReleaseOldTexture( RenderTexture targetTexture )
    {
        // A null texture is skipped, so a Release call with nothing created does nothing.
        if ( null != targetTexture )
        {
            targetTexture.DiscardContents();
            targetTexture.Release();
            Destroy( targetTexture );

            // Runs only when a texture was actually freed, to unload assets that nothing
            // references any longer.
            Resources.UnloadUnusedAssets();
        }
    }

    static RenderTexture CreateRenderTexture( bool isSquareTexture )
    {
        Vector2 s = ToScreenResolution( ScreenResolutionOption );
        int screenResolutionX = (int)s.x;
        int screenResolutionY = (int)s.y;

        if ( isSquareTexture )
        {
            // Square textures use the width for both sides: Res_1200x1920 gives 1200x1200.
            screenResolutionY = screenResolutionX;
        }

        // Uses a 24-bit depth buffer. The name combines both options, for example
        // Res_1200x1920_AA_2X.
        RenderTexture cur = new RenderTexture( screenResolutionX ,
                                          screenResolutionY ,
                                          24 );
        cur.name = string.Format( "{0}_{1}" , ScreenResolutionOption.ToString() , AntiAliasingLevel.ToString() );

        // The Max value matches no case, so it leaves the RenderTexture's own defaults for
        // anti-aliasing, aniso level and filter.
        switch ( AntiAliasingLevel )
        {
            case AntiAliasingOption.AA_None:
                cur.antiAliasing = 1;
                cur.anisoLevel = AnisoLevel;
                cur.filterMode = FilterType;
                break;
            case AntiAliasingOption.AA_2X:
                cur.antiAliasing = 2;
                cur.anisoLevel = AnisoLevel;
                cur.filterMode = FilterType;
                break;
            case AntiAliasingOption.AA_4X:
                cur.antiAliasing = 4;
                cur.anisoLevel = AnisoLevel;
                cur.filterMode = FilterType;
                break;
            case AntiAliasingOption.AA_8X:
                cur.antiAliasing = 8;
                cur.anisoLevel = AnisoLevel;
                cur.filterMode = FilterType;
                break;
        }
        return cur;
    }

    public static Vector2 ToScreenResolution( ResolutionOption opt )
    {
        switch ( opt )
        {
            case ResolutionOption.Res_400x640:
                return new Vector2( 400 , 640 );
            case ResolutionOption.Res_1200x1920:
                return new Vector2( 1200 , 1920 );
            case ResolutionOption.Res_1600x2560:
                return new Vector2( 1600 , 2560 );
            // Covers both Res_800x1280 and Max.
            default:
                return new Vector2( 800 , 1280 );
        }
    }

    /// <summary>
    /// The presets change only the two static options and then rebuild only the inn view's texture.
    /// </summary>
    public static void SetLowQuality()
    {
        ScreenResolutionOption = ResolutionOption.Res_800x1280;
        AntiAliasingLevel = AntiAliasingOption.AA_None;
        RecreateRenderTextures();
    }

    public static void SetNormalQuality()
    {
        ScreenResolutionOption = ResolutionOption.Res_1200x1920;
        AntiAliasingLevel = AntiAliasingOption.AA_2X;
        RecreateRenderTextures();
    }

    public static void SetHighQuality()
    {
        ScreenResolutionOption = ResolutionOption.Res_1600x2560;
        AntiAliasingLevel = AntiAliasingOption.AA_2X;
        RecreateRenderTextures();
    }
}

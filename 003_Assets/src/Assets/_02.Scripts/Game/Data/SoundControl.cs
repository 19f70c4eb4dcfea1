using UnityEngine;

/// <summary>
/// All the game's sound: background music, effect sounds, the level sounds of the inn and the dungeon, UI sounds.
/// </summary>
public class SoundControl : MonoBehaviour
{
    public BGMManager bgmManager;
    public EffectSoundManager effectSoundManager;
    public LevelSoundManager innLevelManager;
    public LevelSoundManager dungeonLevelManager;
    public UiSoundManager UiSoundManager;

    /// <summary>
    /// The screen now shown
    /// </summary>
    public ScreenType CurrentScreen { get; private set; }

    void Awake()
    {
        CurrentScreen = ScreenType.Inn;

        bgmManager = new BGMManager(this);
        effectSoundManager = new EffectSoundManager();
        innLevelManager = new LevelSoundManager();
        dungeonLevelManager = new LevelSoundManager();
        UiSoundManager = new UiSoundManager(this);
    }

    /// <summary>
    /// A screen has swiped in: its level sounds follow the effect sound setting.
    /// </summary>
    public void OnSwipeInEnd(ScreenType screenType)
    {
        CurrentScreen = screenType;

        if (screenType == ScreenType.Inn)
        {
            innLevelManager.AdjustSounds();
        }
        else
        {
            dungeonLevelManager.AdjustSounds();
        }
    }
}

/// <summary>
/// The state flags of a level. RawFlag is the value saved on the server (LevelInfo.RawStatusFlag).
/// </summary>
public class LevelDataStatus
{
    private const int FlagCleared               = 0;
    private const int FlagIsMainCamVisible      = 1;
    private const int FlagIsLevelRendered       = 1 << 1;
    private const int FlagIsCurtainClosed       = 1 << 2;
    private const int FlagIsSectionInBattle     = 1 << 3;
    private const int FlagIsBossSection         = 1 << 4;
    private const int FlagIsSectionClearingOrStarting = 1 << 5;

    public int RawFlag = FlagCleared;

    // The rendering state needs updating (LevelData.Update)
    public bool IsDirty = true;

    private void SetFlag(int flag, bool value)
    {
        if (value)
            RawFlag |= flag;
        else
            RawFlag &= ~flag;

        IsDirty = true;
    }

    private bool HasFlag(int flag)
    {
        return (RawFlag & flag) != 0;
    }

    public void SetIsMainCamVisible(bool value) { SetFlag(FlagIsMainCamVisible, value); }
    public void SetIsLevelRendered(bool value) { SetFlag(FlagIsLevelRendered, value); }
    public void SetIsCurtainClosed(bool value) { SetFlag(FlagIsCurtainClosed, value); }
    public void SetIsSectionInBattle(bool value) { SetFlag(FlagIsSectionInBattle, value); }
    public void SetIsBossSection(bool value) { SetFlag(FlagIsBossSection, value); }

    public bool IsMainCamVisible { get { return HasFlag(FlagIsMainCamVisible); } }
    public bool IsLevelRendered { get { return HasFlag(FlagIsLevelRendered); } }
    public bool IsCurtainClosed { get { return HasFlag(FlagIsCurtainClosed); } }
    public bool IsSectionInBattle { get { return HasFlag(FlagIsSectionInBattle); } }

    // A dungeon section starting or being cleared: the level shows, its heads and gauges do not
    public bool IsSectionClearingOrStarting { get { return HasFlag(FlagIsSectionClearingOrStarting); } }
}

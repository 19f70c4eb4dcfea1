/*
 * Row types for level actor data. LevelActorFeatureSpec and LevelAnimSpec rows are loaded as
 * separate tables keyed by actor name and merged into the matching LevelActorSpec. In
 * LevelActorSpec, the FeatureTypes, ClipData and sound array fields carry no SpecField and are
 * filled after loading.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class LevelActorFeatureSpec
{
    [SpecField]
    public string LevelActorName;
    #region Feature

    [SpecField]
    public bool FeatureDoor;

    [SpecField]
    public bool FeatureSit;

    [SpecField]
    public bool FeatureSleepL;

    [SpecField]
    public bool FeatureSleepR;

    [SpecField]
    public bool GenuineFusion;

    [SpecField]
    public bool Fusion;

    [SpecField]
    public bool FusionL;

    [SpecField]
    public bool FusionR;

    [SpecField]
    public bool Portal;

    #endregion Feature
};

public class LevelActorSpec
{
    [SpecField]
    public string UniqueName; // PUBJF101
    [SpecField]
    public LevelType Type;

    [SpecField]
    public bool NeedMirroring; // true false

    [SpecField]
    public LevelActorGroupType LevelCategory;

    [SpecField]
    public string AssetName; // PUBJF101_Asset

    [SpecField]
    public string NpcActorName; // Warrior

    [SpecField]
    public string UiId; // UI / Game

    [SpecField]
    public string MoreInfoUiId; // Ui / Game

    [SpecField]
    public int Width;

    [SpecField]
    public int MaxPeopleCount; // 인원

    [SpecField]
    public string SoundMain;

    /// <summary>
    /// This is not read from the table. The actor manager sets it to a single entry copied from
    /// SoundMain and sets SoundCount to 1.
    /// </summary>
    public string[] SoundNames; // SE_INN_Callout_A01,SE_INN_Callout_A02,,SE_CMBT_Dash02,SE_CMBT_Jump03,SE_CMBT_Jump04,

    public int SoundCount;

    public List<LevelFeatureType> FeatureTypes = new List<LevelFeatureType>();  // Door, 

    /// <summary>
    /// Keyed by clip name, so a later anim row with the same clip name replaces the earlier entry.
    /// </summary>
    public Dictionary<string, LevelClipSpec> ClipData = new Dictionary<string, LevelClipSpec>();
}

public class LevelClipSpec
{
    public bool IsLooping;
}

#region Anim

public class LevelAnimSpec
{
    [SpecField]
    public string LevelActorName;

    [SpecField]
    public string ClipName;

    /// <summary>
    /// Copied into LevelClipSpec.IsLooping when clips are attached to their actor.
    /// </summary>
    [SpecField]
    public bool IsLoopping;
}

#endregion Anim

/*
 * Each public create method picks a prefab path. The private Create instantiates it under the view
 * texture of the level holding the hero and sets it up for that level's screen. It also disables
 * the text's widgets when that screen is in hiddenScreens. Numbers get a prefab by type and by
 * side, miss and block have their own prefabs, and skill names use the skill name prefab. The
 * manager is one shared instance, created on first use.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;

// Creates the damage texts over the heroes in battle, from the prefabs under ClientConstants.PrefabLocationDamageText.
// While a screen's battle view is covered, the texts made on that screen start hidden.
public class DamageTextManager
{
    public enum TextType
    {
        Normal,
        Critical,
        Heal,
        LifeDrained,
    }

    private static DamageTextManager manager;

    public static DamageTextManager Manager
    {
        get { return manager ?? (manager = new DamageTextManager()); }
    }

    private readonly HashSet<ScreenType> hiddenScreens = new HashSet<ScreenType>();

    public DamageText CreateDamageText(HeroData heroData, int value, TextType type)
    {
        // Heal and drain show a plus sign: a heal of 35 gives "+35", while a normal hit of 35
        // gives "35".
        string text = (type == TextType.Heal || type == TextType.LifeDrained) ? "+" + value : value.ToString();
        return Create(heroData, ClientConstants.PrefabLocationDamageText + "/" + NumberPrefabName(heroData, type), text);
    }

    public DamageText CreateText(HeroData heroData, DamageText.Type type)
    {
        return Create(heroData, ClientConstants.PrefabLocationDamageText + "/" + TextPrefabName(heroData, type), null);
    }

    // The name of the skill the hero uses.
    public DamageText CreateSkillText(HeroData heroData, SkillSpec skillSpec)
    {
        return Create(heroData, ClientConstants.PrefabLocationSkillNameText, GameInstance.Instance.SkillNameLangSpec.FindByName(skillSpec.UiNameId));
    }

    /// <summary>
    /// Only texts created afterwards start hidden; texts already on screen are not changed here.
    /// </summary>
    public void HideNewGeneratedDamageText(ScreenType screenType)
    {
        hiddenScreens.Add(screenType);
    }

    public void ShowNewGeneratedDamageText(ScreenType screenType)
    {
        hiddenScreens.Remove(screenType);
    }

    private DamageText Create(HeroData heroData, string path, string text)
    {
        // No texts where no main view shows the level (the SkillTest scene).
        if (heroData == null || heroData.Actor == null || heroData.Actor.ContainingLevel == null || MainViewTargetGroupController.Instance == null)
            return null;

        DamageText damageText = CommonProcedure.CreateInstance<DamageText>(path);
        // A prefab that fails to instantiate also yields null, so callers must check the result.
        if (damageText == null)
            return null;

        LevelData level = heroData.Actor.ContainingLevel;
        UITexture targetGroup = MainViewTargetGroupController.Instance.GetViewTextureOfLevel(level);
        // The text is parented to the view texture that shows this level, so it is drawn over that
        // level's view.
        CommonProcedure.SetParent(targetGroup.gameObject, damageText.gameObject);

        ScreenType screenType = ScreenTypeProcedure.GetScreenType(level);
        // Initialize runs before any hiding, so the text is registered on the hero and placed
        // first.
        damageText.Initialize(heroData, screenType, text);
        if (hiddenScreens.Contains(screenType))
        {
            damageText.SetEnabled(false);
        }

        return damageText;
    }

    // Numbers over monsters and over the player's heroes have their own colours.
    private static string NumberPrefabName(HeroData heroData, TextType type)
    {
        // Only the Enemy foe type counts as a monster; every other side uses the friend prefabs
        // for normal and critical numbers, while heal and drain look the same for both.
        bool overMonster = heroData.FoeType == ActorFoeType.Enemy;
        switch (type)
        {
            case TextType.Critical:
                return overMonster ? ClientConstants.PrefabLocationDamageNumCriticalMonster : ClientConstants.PrefabLocationDamageNumCriticalFriend;
            case TextType.Heal:
                return ClientConstants.PrefabLocationDamageNumRecover;
            case TextType.LifeDrained:
                return ClientConstants.PrefabLocationDamageNumDrain;
            default:
                return overMonster ? ClientConstants.PrefabLocationDamageNumNormalMonster : ClientConstants.PrefabLocationDamageNumNormal;
        }
    }

    private static string TextPrefabName(HeroData heroData, DamageText.Type type)
    {
        switch (type)
        {
            case DamageText.Type.TextMiss:
                return ClientConstants.PrefabLocationDamageTextMiss;
            case DamageText.Type.TextBlock:
                return ClientConstants.PrefabLocationDamageTextBlock;
            // TextCritical, and any word not listed above, falls back to the critical number
            // prefab for the hero's side.
            default:
                return NumberPrefabName(heroData, TextType.Critical);
        }
    }
}

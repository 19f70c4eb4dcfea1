// The tips of the growth tip window.
public enum GrowthTipType
{
    EnhanceHero,
    TranscendHero,
    SkillUpHero,
    EnhanceEquip,
    EvolveEquip,
    ModifyEquip,
}

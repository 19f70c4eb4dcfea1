/*
 * Lists the paths of shared effects as string constants and gathers all 23 of them into
 * CommonEffects, the list CommonEffectManager loads at startup.
 */
using UnityEngine;

public static class CommonEffectNames {
	
	//리스트에서 사용할 이팩트네임은 Package 된 이름으로 써야 합니다.
	//아이폰의 경우 Resource 폴더 하위의 경로를 적어함

	public const string RevealTeleport_01 = "RevealTeleport_01";
	/// <summary>
	/// Apart from RevealTeleport_01, which is a bare name, each path is a folder and a file of the
	/// same name joined by a slash.
	/// </summary>
	public const string UIGachaGrade_05 = "fx_hero_gacha_grade_05/fx_hero_gacha_grade_05";
	public const string UIGachaGrade_06 = "fx_hero_gacha_grade_06/fx_hero_gacha_grade_06";
	public const string UIHeroDetailShine_01 = "fx_ui_info_01/fx_ui_info_01";
	public const string UIInnLevelUp_01 = "fx_innlevelup_01/fx_innlevelup_01";
	public const string AddNewLevel_01 = "fx_addnewlevel_01/fx_addnewlevel_01";
	public const string CrushRock_01 = "fx_crushrock_01/fx_crushrock_01";
	public const string Demolish = "fx_demolish/fx_demolish";

	/// <summary>
	/// Skill icon effects and the ball burst effect.
	/// </summary>
	public const string SkillFire_01 = "fx_icon_skillfire_01/fx_icon_skillfire_01";
	public const string SkillBurst_01 = "fx_icon_skillburst_01/fx_icon_skillburst_01";
	public const string SkillPossible_01 = "fx_icon_skillpossible_01/fx_icon_skillpossible_01";
	public const string BallBurst_01 = "fx_ballburst_01/fx_ballburst_01";

	/// <summary>
	/// Effects for conditions such as stun, freeze, poison, burn and bleeding, plus two aggro
	/// variants and a buff.
	/// </summary>
	public const string ConditionStun_01 = "fx_stun_01/fx_stun_01";
	public const string ConditionPerification_01 = "fx_petrification_01/fx_petrification_01";
	public const string ConditionFreeze_01 = "fx_freeze_01/fx_freeze_01";
	public const string ConditionChaos_01 = "fx_chaos_01/fx_chaos_01";
	public const string ConditionSilence_01 = "fx_silence_01/fx_silence_01";
	public const string ConditionAggro_01 = "fx_aggro_01/fx_aggro_01";
	public const string ConditionAggro_02 = "fx_aggro_02/fx_aggro_02";
	public const string ConditionToxic_01 = "fx_toxic_01/fx_toxic_01";
	public const string ConditionBurn_01 = "fx_burn_01/fx_burn_01";
	public const string ConditionBleed_01 = "fx_bleed_01/fx_bleed_01";
	public const string ConditionBuff_01 = "fx_buff_01/fx_buff_01";

	/// <summary>
	/// The order here is the order effects are loaded in. A constant left out of this array is not
	/// loaded by CommonEffectManager, and the field is static but not readonly, so any code can
	/// replace it.
	/// </summary>
	public static string[] CommonEffects = new string[] {
		RevealTeleport_01,
		UIGachaGrade_05,
		UIGachaGrade_06,
		UIHeroDetailShine_01,
		UIInnLevelUp_01,
		AddNewLevel_01,
		CrushRock_01,
		Demolish,

		SkillFire_01,
		SkillBurst_01,
		SkillPossible_01,
		BallBurst_01,

		ConditionStun_01,
		ConditionPerification_01,
		ConditionFreeze_01,
		ConditionChaos_01,
		ConditionSilence_01,
		ConditionAggro_01,
		ConditionAggro_02,
		ConditionToxic_01,
		ConditionBurn_01,
		ConditionBleed_01,
		ConditionBuff_01,
	};
}

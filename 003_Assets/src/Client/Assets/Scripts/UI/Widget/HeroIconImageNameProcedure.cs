/*
 * Builds sprite names for the parts of a hero icon. Honor heroes, as decided by
 * HonorHeroDataProcedure.IsHonorHero, get the honor frame and honor disabled frame, and the rest
 * get the normal ones. The background and rarity frame names both come from the rarity that
 * HeroGradeToRarityProcedure derives from the spec's grade.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

	public static class HeroIconImageNameProcedure
	{
		// IconFrame
		public static string HeroIconFrameName (HeroSpec spec)
		{
			if (HonorHeroDataProcedure.IsHonorHero (spec)) {
				return HonorHeroIconFrameName ();
			}
			return NormalHeroIconFrameName ();
		}

		public static string NormalHeroIconFrameName ()
		{
			return "ui_icon_frame_normal";
		}

		public static string HonorHeroIconFrameName ()
		{
			return "ui_icon_frame_honor";
		}

		// IconFrameDisable
		public static string HeroIconDisabledFrameName (HeroSpec spec)
		{
			if (HonorHeroDataProcedure.IsHonorHero (spec)) {
				return HonorHeroIconDisabledFrameName ();
			}
			return NormalHeroIconDisabledFrameName ();
		}

		public static string NormalHeroIconDisabledFrameName ()
		{
			return "ui_icon_frame_normal_gray";
		}

		public static string HonorHeroIconDisabledFrameName ()
		{
			return "ui_icon_frame_honor_gray";
		}

		// IconBG
		public static string HeroIconBGName (HeroSpec spec)
		{
			Rarity rarity = HeroGradeToRarityProcedure.HeroGradeToRarity (spec.Grade);
			// The Rarity member's name is appended verbatim, so renaming a member changes which
			// sprite is looked up.
			string spriteName = "UI_Icon_Bg_" + rarity.ToString ();
			return spriteName;
		}

		// RarityFrame
		public static string HeroRaritySpriteName (HeroSpec spec)
		{
			Rarity rarity = HeroGradeToRarityProcedure.HeroGradeToRarity (spec.Grade);
			string spriteName = RarityIconNameProcedure.RaritySpriteName (rarity);
			return spriteName;
		}

		// ManaIcon
		public static string HeroManaIconName (HeroData hero)
		{
			string spriteName = "UI_Icon_Frame_Mana_White";
			// The concatenation yields UI_Icon_Frame_Mana_White_01 for every hero.
			return spriteName + "_01";
		}
	}

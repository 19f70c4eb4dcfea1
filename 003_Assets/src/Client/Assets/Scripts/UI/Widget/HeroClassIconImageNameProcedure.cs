/*
 * Maps a hero's class type to the sprite name of its class icon; the HeroSpec overload reads
 * HeroClassType and delegates. Each of the five listed class types has a fixed name, and any other
 * value throws a plain Exception instead of returning a fallback.
 */
using System;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.ItemGen;

public static class HeroClassIconImageNameProcedure
{
		public static string GetClassSpriteName (HeroSpec heroSpec)
		{
				return GetClassSpriteName (heroSpec.HeroClassType);
		}

		public static string GetClassSpriteName (ClassType type)
		{
				string classSpriteName;
				switch (type) {
				case ClassType.DEALER:
						classSpriteName = "ui_img_classicon_dealer";
						break;
				case ClassType.HEALER:
						classSpriteName = "ui_img_classicon_healer";
						break;
				case ClassType.TANKER:
						classSpriteName = "ui_img_classicon_tanker";
						break;
				case ClassType.ARCHER:
						classSpriteName = "ui_img_classicon_archer";
						break;
				case ClassType.MAGICIAN:
						classSpriteName = "ui_img_classicon_magician";
						break;
				default:
						throw new Exception ("Wrong Hero ClassType!");
				}
				return classSpriteName;
		}
}

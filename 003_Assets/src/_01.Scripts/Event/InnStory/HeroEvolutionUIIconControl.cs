/*
 * Spawns one flying icon for every unit of material the hero's next evolution step needs. Init
 * looks up the spec for the hero's grade, class and next evolution level. ShowIcons creates the
 * icons under the inn event camera's render texture, and DestroyIcons removes them. Init must run
 * before ShowIcons.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.ItemGen;
using System.Collections.Generic;
using UnityEngine;

public class HeroEvolutionUIIconControl
{
	private const float distanceFromHeroCenter = 200f;

	private HeroData targetHero;

	private HeroEvolutionSpec evolutionSpec;

	private List<HeroEvolutionUIIcon> iconList = new List<HeroEvolutionUIIcon>();

	public void Init(HeroData hero)
	{
		targetHero = hero;
		// Looks up evolution level + 1, the step the hero is about to reach.
		evolutionSpec = GameInstance.Instance.HeroEvolutionSpec.GetSpec(targetHero.HeroSpec.Grade, targetHero.HeroSpec.HeroClassType, targetHero.HeroSpec.EvolutionLevel + 1);
		// Only empties the list; icons still alive from an earlier ShowIcons are not destroyed
		// here.
		iconList.Clear();
	}

	public void ShowIcons()
	{
		List<string> iconNames = GetIconNames();
		for (int i = 0; i < iconNames.Count; i++)
		{
			HeroEvolutionUIIcon item = CreateIconSprite(iconNames[i]);
			iconList.Add(item);
		}
	}

	private HeroEvolutionUIIcon CreateIconSprite(string iconName)
	{
		HeroEvolutionUIIcon heroEvolutionUIIcon = CommonProcedure.CreateInstance<HeroEvolutionUIIcon>("UI2/HeroEvolution/HeroEvolutionStone");
		CommonProcedure.SetParent(GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventControlUI.CameraTargetTexture.gameObject, heroEvolutionUIIcon.gameObject);
		heroEvolutionUIIcon.Init(iconName, targetHero.Actor);
		return heroEvolutionUIIcon;
	}

	/// <summary>
	/// Materials and Quantitiies are read as parallel lists, e.g. material A ×3 and B ×2 give five
	/// names. Materials without a base spec add no icon.
	/// </summary>
	private List<string> GetIconNames()
	{
		List<string> list = new List<string>();
		for (int i = 0; i < evolutionSpec.Materials.Count; i++)
		{
			ItemGenBaseSpec itemGenBaseSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(evolutionSpec.Materials[i]);
			if (itemGenBaseSpec == null)
			{
				continue;
			}
			for (int j = 0; j < evolutionSpec.Quantitiies[i]; j++)
			{
				list.Add(itemGenBaseSpec.IconName);
			}
		}
		return list;
	}

	public void DestroyIcons()
	{
		for (int i = 0; i < iconList.Count; i++)
		{
			Object.Destroy(iconList[i].gameObject);
		}
		iconList.Clear();
	}
}

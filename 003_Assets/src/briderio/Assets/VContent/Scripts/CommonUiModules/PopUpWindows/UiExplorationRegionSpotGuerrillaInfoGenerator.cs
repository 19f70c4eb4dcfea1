/*
 * Loads the guerrilla info prefab from a fixed resource path and parents the new instance under
 * the given object.
 */
using UnityEngine;

public static class UiExplorationRegionSpotGuerrillaInfoGenerator
{
	private const string prefabPath = "UI2/Window/Exploration/ExplorationGuerrillaInfo";

	public static UiExplorationRegionSpotGuerrillaInfo Create(GameObject parent)
	{
		UiExplorationRegionSpotGuerrillaInfo ui = CommonProcedure.CreateInstance<UiExplorationRegionSpotGuerrillaInfo>(prefabPath);
		CommonProcedure.SetParent(parent, ui.gameObject);

		return ui;
	}
}

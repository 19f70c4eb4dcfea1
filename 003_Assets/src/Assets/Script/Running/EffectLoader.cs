using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads effect prefabs by name (from the Effects resources) and gives out instances of them.
/// </summary>
public class EffectLoader {
	Dictionary<string, GameObject> loadedEffects = new Dictionary<string, GameObject>();

	private static bool IsNone(string pathName) {
		return string.IsNullOrEmpty(pathName) || pathName.ToLower() == "none";
	}

	public IEnumerator LoadEffect(string pathName) {
		if(IsNone(pathName) || loadedEffects.ContainsKey(pathName))
			yield break;

		loadedEffects[pathName] = Resources.Load<GameObject>(ClientConstants.EffectResourcesDirectoryName + pathName);
		yield return null;
	}

	/// <summary>
	/// A new instance of the effect (from the effect cache), or null when there is no such effect.
	/// </summary>
	public GameObject GetEffect(string pathName) {
		if(IsNone(pathName))
			return null;

		GameObject prefab;
		if(!loadedEffects.TryGetValue(pathName, out prefab)) {
			prefab = Resources.Load<GameObject>(ClientConstants.EffectResourcesDirectoryName + pathName);
			loadedEffects[pathName] = prefab;
		}

		if(prefab == null)
			return null;

		return GameInstance.Instance.EffectCache.GetNewInstance(pathName, prefab);
	}

	public void UnloadEffects() {
		loadedEffects.Clear();
	}
}

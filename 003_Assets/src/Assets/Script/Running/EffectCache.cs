/*
 * Pools effect instances by name. GetNewInstance reuses the most recently released instance for
 * that name or instantiates the prefab. ReleaseEffect deactivates an instance and files it back
 * under its GameObject name. Renaming each pooled instance to its key is what lets a release land
 * back in the right list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectCache : MonoBehaviour {
	public Dictionary<string, List<EffectDestroyTimer>> objectCache = new Dictionary<string, List<EffectDestroyTimer>>();

	float elapsedFromLastUpdate;

	void FixedUpdate() {
		elapsedFromLastUpdate += Time.deltaTime;
		if(elapsedFromLastUpdate < 0.5f)
			return;

		elapsedFromLastUpdate = 0f;
	}

	public GameObject GetNewInstance(string name, Object prefabObject) {
		EffectDestroyTimer effectInstance = null;

		List<EffectDestroyTimer> releasedCache;
		if(!objectCache.TryGetValue(name, out releasedCache)) {
			releasedCache = new List<EffectDestroyTimer>();
			objectCache[name] = releasedCache;
		}

		if(releasedCache.Count > 0) {
			// Taking the last entry makes the pool last-in, first-out and avoids shifting the
			// list.
			effectInstance = releasedCache[releasedCache.Count-1];
			releasedCache.RemoveAt(releasedCache.Count-1);
			effectInstance.gameObject.SetActive(true);
		} else {
			GameObject eff = Object.Instantiate(prefabObject) as GameObject;
			effectInstance = eff.GetComponent<EffectDestroyTimer>();

			// 이펙트 캐쉬는 파티클 오브젝트에 EffectDestroyTimer 라는 
			// 스크립트가 붙어 있어야만 관리 됩니다.
			if(effectInstance == null) {
				return eff;
			}
		}

		// Instantiate names a copy with a "(Clone)" suffix, so renaming it to the key lets
		// ReleaseEffect file it under the same list.
		effectInstance.gameObject.name = name;
		effectInstance.IsManagedByCache = true;
		// The timer restarts, since a reused instance keeps the elapsed time from its last use.
		effectInstance.ResetElapsedTime();

		return effectInstance.gameObject;
	}

	public void ReleaseEffect(EffectDestroyTimer effect) {
		if(effect == null)
			return;

		List<EffectDestroyTimer> releasedCache;
		// An effect with a name not seen before gets a new list, so releasing never fails on an
		// unknown name.
		if(!objectCache.TryGetValue(effect.gameObject.name, out releasedCache)) {
			releasedCache = new List<EffectDestroyTimer>();
			objectCache[effect.gameObject.name] = releasedCache;
		}

		releasedCache.Add(effect);
		// Deactivated rather than destroyed, so a later GetNewInstance can turn it on again.
		effect.gameObject.SetActive(false);
	}
}

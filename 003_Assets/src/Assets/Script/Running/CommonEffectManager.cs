/*
 * Loads each effect named in CommonEffectNames.CommonEffects through one EffectLoader, one after
 * another, and raises a flag when all are done. WaitLoadDone lets other coroutines wait on that
 * flag, and GetEffect returns what the loader holds for a name.
 */
using UnityEngine;

using System.Collections;

public class CommonEffectManager {
	EffectLoader effectLoader = null;
	bool loadDone;

	public CommonEffectManager() {
		this.effectLoader = new EffectLoader();
	}

	public IEnumerator LoadEffects() {
		// The flag starts false, so WaitLoadDone keeps waiting until a LoadEffects run finishes.
		this.loadDone = false;

		yield return GameInstance.Instance.StartCoroutine(LoadFromEffectNameList());
	
		this.loadDone = true;
	}

	public IEnumerator WaitLoadDone() {
		while(this.loadDone == false) {
			yield return null;
		}
	}

	public GameObject GetEffect(string pathName) {
		GameObject retEffect = this.effectLoader.GetEffect(pathName);
		return retEffect;
	}
	
	IEnumerator LoadFromEffectNameList() {
		string[] callList = CommonEffectNames.CommonEffects;
		if(callList != null) {
			for(int i = 0; i < callList.Length; ++i) {
				string callName = callList[i];

				// Each load finishes before the next starts, so the load order follows the array.
				yield return GameInstance.Instance.StartCoroutine(this.effectLoader.LoadEffect(callName));
			}
		}
		yield break;
	}

}

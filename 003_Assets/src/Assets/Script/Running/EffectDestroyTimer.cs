using UnityEngine;

/// <summary>
/// Ends an effect instance after its life time: back to the EffectCache when the cache gave it out, else destroyed.
/// </summary>
public class EffectDestroyTimer : MonoBehaviour {
	public float LifeTimeInS = 2f;

	public bool IsManagedByCache = false;

	float elapsedTime;

	public void ResetElapsedTime() {
		elapsedTime = 0f;
	}

	void Update() {
		elapsedTime += Time.deltaTime;
		if(elapsedTime < LifeTimeInS)
			return;

		if(IsManagedByCache)
			GameInstance.Instance.EffectCache.ReleaseEffect(this);
		else
			Destroy(gameObject);
	}
}

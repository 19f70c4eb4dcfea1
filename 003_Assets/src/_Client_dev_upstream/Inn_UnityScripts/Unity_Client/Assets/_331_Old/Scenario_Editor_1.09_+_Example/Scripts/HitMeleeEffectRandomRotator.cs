/*
 * On start, gives HitLine a random yaw from 0 to 360 degrees and a roll between -75 and -105, and
 * keeps its x rotation.
 */
using UnityEngine;

public class HitMeleeEffectRandomRotator : MonoBehaviour {

	public GameObject HitLine;

	void Start() {
		float y = Random.Range(0.0f, 360.0f);
		float z = Random.Range(-75.0f, -105.0f);
		Vector3 itemEulerAngles = HitLine.transform.localRotation.eulerAngles;
		itemEulerAngles.y = y;
		itemEulerAngles.z = z;
		HitLine.transform.localRotation = Quaternion.Euler(itemEulerAngles);
	}

}

/*
 * Drives the spinning wormhole inside a dimension gate object. Init finds the gate's WormHoleSmall
 * and WormHoleLarge children, spawns a particle effect in the large disc's place with its
 * material, and leaves all three hidden. OpenWormHole shows them and starts a per-frame spin, and
 * HideWormHole and DestroyWormHole undo this. Init must run before any other public call, because
 * every method uses the objects it sets up.
 */
using UnityEngine;

public class DimensionGateWormHoleControl
{
	GameObject dimensionGate;

	GameObject wormHoleSmall;
	GameObject wormHoleLarge;
	ParticleSystem wormHoleEffect;
	LevelData ownerLevel;

	public void Init(LevelData level, GameObject gate)
	{
		ownerLevel = level;
		dimensionGate = gate;

		// Order matters: the effect copies the large disc's position and material, and hiding
		// needs the discs and the effect.
		GetWormHoleObjects();
		CreateWormHoleEffect();
		HideWormHole();

	}

	private void CreateWormHoleEffect()
	{
		wormHoleEffect = EffectProcedure.CreateWormHole(ownerLevel.LvRendering, dimensionGate);
		wormHoleEffect.transform.localPosition = wormHoleLarge.transform.localPosition;

		var wormHoleMaterial = wormHoleEffect.GetComponent<Renderer>();
		wormHoleMaterial.material = wormHoleLarge.GetComponent<Renderer>().sharedMaterial;


		foreach (var particle in wormHoleEffect.GetComponentsInChildren<ParticleSystem>())
		{
			// Only the child named LightMain gets the fixed main-light colour; other particle
			// systems keep theirs.
			if (particle.name == "LightMain")
			{
				particle.startColor = ClientConstants.RaidDungeonWormHoleEffectMainLightColor;
			}
		}
	}

	private void GetWormHoleObjects()
	{
		// Without the includeInactive argument only active objects are returned, so this search
		// runs before HideWormHole deactivates the discs. If a name is absent, its field stays
		// null and later steps throw.
		var transforms = dimensionGate.gameObject.GetComponentsInChildren<Transform>();

		foreach (var transform in transforms)
		{
			if (transform.name == "WormHoleSmall")
			{
				wormHoleSmall = transform.gameObject;
			}
			else if (transform.name == "WormHoleLarge")
			{
				wormHoleLarge = transform.gameObject;
			}
		}
	}

	public void HideWormHole()
	{
		wormHoleLarge.gameObject.SetActive(false);
		wormHoleSmall.gameObject.SetActive(false);
		wormHoleEffect.Stop();
	}

	public void DestroyWormHole()
	{
		HideWormHole();
		GameObject.Destroy(wormHoleEffect);
	}

	public void OpenWormHole()
	{
		wormHoleLarge.gameObject.SetActive(true);
		wormHoleSmall.gameObject.SetActive(true);
		wormHoleEffect.Play();
		GameInstance.Instance.StartCoroutine(RotateWormHole());

	}

	System.Collections.IEnumerator RotateWormHole()
	{
		Vector3 rotationSmall = Vector3.zero;
		Vector3 rotationLarge = Vector3.zero;

		while (true)
		{
			// Destroyed Unity objects compare equal to null, so the loop ends once the discs are
			// gone. Each frame the large disc turns +3 degrees and the small one −5.
			if (wormHoleLarge == null || wormHoleSmall == null)
			{
				yield break;
			}

			rotationLarge.z += 3;
			rotationSmall.z -= 5;
			wormHoleLarge.transform.localRotation = Quaternion.Euler(rotationLarge);
			wormHoleSmall.transform.localRotation = Quaternion.Euler(rotationSmall);
			yield return null;
		}
	}
}

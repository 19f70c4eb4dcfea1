/*
 * Holds a center, a size and the collider game object they describe.
 */
using UnityEngine;

public class ColliderTransform
{
	public Vector3			Center;
	public Vector3			Size;
	public GameObject		ColliderObject;
}

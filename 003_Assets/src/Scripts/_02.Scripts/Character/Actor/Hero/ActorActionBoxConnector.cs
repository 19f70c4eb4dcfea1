using UnityEngine;

/// <summary>
/// The points and parts of an actor's model that actions attach to: hit boxes, hands and
/// weapon sockets, the indicator point above the head and the shadow.
/// </summary>
public class ActorActionBoxConnector : MonoBehaviour
{
    public ActorHitBox[] HitBoxes;

    public GameObject IndicatorPos;
    public GameObject ShadowObject;

    public GameObject EventHandSwap_R;
    public GameObject EventMaking;

    // Weapons: the mesh, its socket in battle (hand) and its socket out of battle (swap)
    public GameObject WeaponMesh_L;
    public GameObject WeaponMesh_R;
    public GameObject WeaponParent_L;
    public GameObject WeaponParent_R;
    public GameObject WeaponSwap_L;
    public GameObject WeaponSwap_R;

    public void TurnOnHitBox()
    {
        SetHitBoxesActive(true);
    }

    public void TurnOffHitBox()
    {
        SetHitBoxesActive(false);
    }

    private void SetHitBoxesActive(bool active)
    {
        if (HitBoxes == null)
            return;

        for (int i = 0; i < HitBoxes.Length; ++i)
        {
            if (HitBoxes[i] != null)
            {
                HitBoxes[i].gameObject.SetActive(active);
            }
        }
    }
}

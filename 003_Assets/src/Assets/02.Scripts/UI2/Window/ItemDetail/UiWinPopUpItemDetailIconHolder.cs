/*
 * Wraps an equipment icon created in Awake. UpdateFrom draws the item, then clears the click
 * handler and disables the collider so the icon ignores touches.
 */
using UnityEngine;

public class UiWinPopUpItemDetailIconHolder : MonoBehaviour
{
    public StandardIconHandler IconHandler;

    private void Awake()
    {
        IconHandler = StandardIconHandler.CreateIconObjectUnder(gameObject);
        IconHandler.SetIconType(HandlerType.Equipment);
    }

    public void UpdateFrom(ItemInstance itemInstance, bool forDisplay = false)
    {
        IconHandler.UpdateFrom(itemInstance, forDisplay);

        IconHandler.SetClickHandler(null);

        IconHandler.GetComponent<BoxCollider>().enabled = false;
    }
}

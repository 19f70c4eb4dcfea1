// Stand-in for NGUI (UICamera): the UI's event system. A touch reaches an object as NGUI's messages (OnPress true, then
// OnPress false and OnClick) sent by Notify; the host calls Notify for the object it taps. Nothing is ray-cast, so Notify
// passes by what NGUI's ray would miss: an inactive object, or a button made disabled (NGUI turns its collider off).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Where the last touch was, in screen pixels.
    public static Vector2 lastEventPosition = Vector2.zero;

    // The camera of the first active UICamera.
    public static Camera mainCamera
    {
        get
        {
            UICamera eventCamera = FindObjectOfType<UICamera>();
            return eventCamera != null ? eventCamera.GetComponent<Camera>() : null;
        }
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
            return;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
            return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

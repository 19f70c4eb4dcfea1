/*
 * Publishes the panel through a static Instance; the last panel to awake replaces any earlier one.
 */
using UnityEngine;

public class MainBaseUiPanel : MonoBehaviour
{
    public GameObject PanelContents;

    public static MainBaseUiPanel Instance;

    void Awake()
    {
        Instance = this;
    }
}

/*
 * Shows or hides a tab's selected sprite and its layer together, and passes a click to the nearest
 * LayerTabController, which finds the tab by its GameObject. Both notification marks start hidden
 * in Awake.
 */
using UnityEngine;

// One tab of a LayerTabController: its name, its selected look, the layer it shows and its notification marks.
public class LayerTab : MonoBehaviour
{
    public UILabel TabNameLabel;
    public GameObject SelectedSprite;
    public GameObject Layer;
    public GameObject MainQuestNoti;
    public GameObject CompleteNoti;

    /// <summary>
    /// LayerTabController.Initialize sets this to the tab's position in its TabList.
    /// </summary>
    public int TabIndex { get; set; }

    void Awake()
    {
        ClearMainQuestNoti();
        ClearCompleteNoti();
    }

    public void SetSelected(bool selected)
    {
        SelectedSprite.SetActive(selected);
        Layer.SetActive(selected);
    }

    public void SetMainQuestNoti()
    {
        MainQuestNoti.SetActive(true);
    }

    public void ClearMainQuestNoti()
    {
        MainQuestNoti.SetActive(false);
    }

    public void SetCompleteNoti()
    {
        CompleteNoti.SetActive(true);
    }

    public void ClearCompleteNoti()
    {
        CompleteNoti.SetActive(false);
    }

    void OnClick()
    {
        // The search includes this object and its ancestors. With no controller, the click does
        // nothing.
        var controller = GetComponentInParent<LayerTabController>();
        if (controller != null)
            controller.OnButtonClicked_Tab(gameObject);
    }
}

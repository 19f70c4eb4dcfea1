/*
 * Forwards press and horizontal drag events raised by the PanelDragHandler base to the main scene
 * camera drag handler, reached through MainUiConnector.Instance, and subscribes to them in Start.
 */
using UnityEngine;

public class ViewDragHandler : PanelDragHandler {
    void Start() {
        OnDragHorizontalEvent += InventoryDragHandler_OnDragHorizontalEvent;
        OnPressEvent += InventoryDragHandler_OnPressEvent;
    }

    void InventoryDragHandler_OnPressEvent(bool isDown) {
        MainUiConnector.Instance.CameraDragHandler.MainSceneCameraDragHandler_OnPressEvent(isDown);
    }

    void InventoryDragHandler_OnDragHorizontalEvent(float value) {
        MainUiConnector.Instance.CameraDragHandler.MainSceneCameraDragHandler_OnDragHorizontalEvent(value);
    }
}

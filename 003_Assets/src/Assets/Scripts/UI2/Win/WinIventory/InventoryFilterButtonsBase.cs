/*
 * Shows or hides a filter button panel. SetShown turns the object on and moves it to y 0, or turns
 * it off and moves it to HidingYPos, and records the state for IsShown. Buttons and ButtonLabels
 * are paired by index.
 */
using System.Collections.Generic;
using UnityEngine;
public class InventoryFilterButtonsBase : MonoBehaviour
{
    public float HidingYPos;
    bool isShown = false;
    public List<UIButton> Buttons;
    public List<UILabel> ButtonLabels;

    public bool IsShown
    {
        get
        {
            return isShown;
        }
    }

    public void SetShown(bool isShown)
    {
        if(isShown)
        {
            gameObject.SetActive(true);
            Vector3 pos = gameObject.transform.localPosition;
            pos.y = 0;
            gameObject.transform.localPosition = pos;
            this.isShown = isShown;
        }
        else
        {
            gameObject.SetActive(false);
            Vector3 pos = gameObject.transform.localPosition;
            pos.y = HidingYPos;
            gameObject.transform.localPosition = pos;
            this.isShown = isShown;
        }
    }
}

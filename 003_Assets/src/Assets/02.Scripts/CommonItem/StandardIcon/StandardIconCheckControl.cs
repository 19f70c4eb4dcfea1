/*
 * Shows a check or dot overlay on a standard icon and reports check changes. SetChecked stores the
 * state and raises CheckStatusChanged with the owning icon only when the value changes. It always
 * redraws the overlay.
 */
using System;
using UnityEngine;

public class StandardIconCheckControl : MonoBehaviour
{
    public GameObject OverlaySpriteCheck;
    public GameObject OverlaySpriteDot;

    public StandardIconHandler BaseIcon;

    public event Action<StandardIconHandler> CheckStatusChanged;

    public bool IsChecked { get; private set; }
    public StandardIconCheckType CheckType { get; private set; }

    public void SetCheckType(StandardIconCheckType type)
    {
        CheckType = type;
    }

    void Awake()
    {
        // Defaults to the check mark and unchecked; SetCheckType after Awake changes the overlay
        // used on the next SetChecked.
        CheckType = StandardIconCheckType.Checked;
        IsChecked = false;
    }

    void CheckOn()
    {
        // Both overlays are hidden first so only the one matching CheckType shows; any other type
        // shows none.
        CheckOff();

        switch (CheckType)
        {
            case StandardIconCheckType.Checked:
                OverlaySpriteCheck.SetActive(true);
                break;

            case StandardIconCheckType.Dot:
                OverlaySpriteDot.SetActive(true);
                break;
        }
    }

    void CheckOff()
    {
        OverlaySpriteCheck.SetActive(false);
        OverlaySpriteDot.SetActive(false);
    }

    public void SetChecked(bool value)
    {
        if (IsChecked != value)
        {
            IsChecked = value;

            if (CheckStatusChanged != null)
            {
                CheckStatusChanged(BaseIcon);
            }
        }

        if (IsChecked)
        {
            CheckOn();
        }
        else
        {
            CheckOff();
        }
    }
}

/*
 * Inventory slot for one SkillSpec, showing its icon, its name as debug text and a checked
 * overlay. UpdateFrom with a null spec blanks the slot inline. With a spec it requires a click
 * handler, throwing otherwise, and CanClickSkillButton decides the tint. The class subscribes to
 * no click events itself, so selection changes come only through ToggleCheckState or direct writes
 * to IsChecked.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class InventorySkillIconHandler : MonoBehaviour
{
    // field
    public UILabel DebugIdLabel;
    public UISprite FaceSprite;

    public UILabel StateLabel;

    public UISprite OverlaySprite;
    public bool IsChecked;

    private bool isButtonEnabled;
    
    public SkillSpec TargetSkillSpec;
    public InventorySkillIconClickHandlerInterface clickHandler;

    #region INTERFACE

    public void UpdateFrom(InventorySkillIconClickHandlerInterface clickHandler, SkillSpec skillSpec)
    {
        if (skillSpec == null)
        {
            this.clickHandler = null;
            TargetSkillSpec = null;

            FaceSprite.spriteName = "Icon_Blank";
            FaceSprite.MarkAsChanged();

            DebugIdLabel.text = string.Empty;

            if (OverlaySprite.gameObject.activeSelf)
                OverlaySprite.gameObject.SetActive(false);

            StateLabel.text = string.Empty;

            return;
        }

        // The handler is stored before the null check, so a throw leaves clickHandler null and the
        // previous visuals in place.
        this.clickHandler = clickHandler;

        if (clickHandler == null)
        {
            throw new System.Exception("[Inventory] ClickHandler is null");
        }

        // Each refill starts unselected.
        IsChecked = false;
        SetChecked(false);

        if (OverlaySprite.gameObject.activeSelf)
            OverlaySprite.gameObject.SetActive(false);

        StateLabel.text = string.Empty;

        TargetSkillSpec = skillSpec;

        FaceSprite.spriteName = skillSpec.UiIconName;
        FaceSprite.MarkAsChanged();

        DebugIdLabel.text = skillSpec.SkillName;

        IsButtonEnabled = clickHandler.CanClickSkillButton(this);

        // Every filled slot ends with the fixed state text "skill".
        StateLabel.text = "skill";
    }


    public bool IsButtonEnabled
    {
        get { return isButtonEnabled; }
        set
        {
            isButtonEnabled = value;
            if (isButtonEnabled)
            {
                FaceSprite.color = Color.white;
            }
            else
            {
                FaceSprite.color = Color.gray;
            }
        }
    }

    #endregion

    public void ToggleCheckState()
    {
        SetChecked(!IsChecked);
    }

    /// <summary>
    /// Because this method is private, a direct write to the public IsChecked field changes the
    /// flag without moving the overlay.
    /// </summary>
    void SetChecked(bool isChecked)
    {
        IsChecked = isChecked;
        if (isChecked)
        {
            if (!OverlaySprite.gameObject.activeSelf)
                OverlaySprite.gameObject.SetActive(true);
        }
        else
        {
            if (OverlaySprite.gameObject.activeSelf)
                OverlaySprite.gameObject.SetActive(false);
        }
    }
}

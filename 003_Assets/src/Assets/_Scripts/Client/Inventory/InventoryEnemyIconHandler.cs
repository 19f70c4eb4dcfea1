/*
 * Inventory slot that shows an enemy HeroSpec as a face icon, with a checked overlay and an
 * enabled or gray tint. UpdateFrom fills the slot from a spec and asks the click handler whether
 * the slot can be clicked, and a null spec empties it instead. Start subscribes to a
 * ClickOnDragViewHandler on the same GameObject. A click reaches the handler only while the slot
 * is enabled and the handler still agrees. The check state lives in isChecked and is mirrored by
 * the overlay's active flag.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class InventoryEnemyIconHandler : MonoBehaviour
{
    #region FIELD

    public UILabel LevelLabel;
    public UILabel AccumLabel;
    public UILabel DebugIdLabel;

    public UISprite FaceSprite;

    public UILabel StateLabel;

    public UISprite OverlaySprite;

    /// <summary>
    /// SetChecked keeps this flag equal to whether OverlaySprite is active.
    /// </summary>
    private bool isChecked;
    private bool isButtonEnabled;

    public int BaseLevel;
    public HeroSpec TargetHeroSpec;
    public InventoryEnemyIconClickHandlerInterface clickHandler;

    #endregion

    public bool IsChecked
    {
        get { return isChecked; }
    }

    void Start()
    {
        ClickOnDragViewHandler clickOn = gameObject.GetComponent<ClickOnDragViewHandler>();
        if (clickOn != null)
            clickOn.OnClickedEvent += new ClickOnDragViewHandler.OnClickEventHandler(clickOn_OnClickedEvent);
    }

    /// <summary>
    /// Two gates apply: the IsButtonEnabled value cached by the last UpdateFrom, then a fresh
    /// CanClickHeroButton call, so the handler can still refuse a slot that looks enabled.
    /// </summary>
    private void clickOn_OnClickedEvent(GameObject gObject, bool isLongPress)
    {
        if (!IsButtonEnabled)
            return;
        if (clickHandler != null && clickHandler.CanClickHeroButton(this))
            clickHandler.OnHeroClicked(this, isLongPress);
    }

    #region INTERFACE

    public void SetEmpty()
    {
        // With the handler cleared, later clicks find it null and do nothing.
        clickHandler = null;

        FaceSprite.spriteName = "Icon_Blank";
        FaceSprite.MarkAsChanged();

        DebugIdLabel.text = string.Empty;

        // The level and accumulation labels are optional in the prefab, so only they are
        // null-checked.
        if (LevelLabel != null)
            LevelLabel.text = string.Empty;
        if (AccumLabel != null)
            AccumLabel.text = string.Empty;
        
        if (OverlaySprite.gameObject.activeSelf)
            OverlaySprite.gameObject.SetActive(false);

        StateLabel.text = string.Empty;
    }

    void UpdateStateLabel(HeroSpec heroSpec)
    {
        StateLabel.text = string.Empty;
    }
    #endregion

    #region INTERFACE

    public void UpdateFrom(InventoryEnemyIconClickHandlerInterface clickHandler, HeroSpec heroSpec, int baseLevel)
    {
        if (heroSpec == null)
        {
            SetEmpty();
            return;
        }
        
        this.clickHandler = clickHandler;

        if (heroSpec == null)
        {
            throw new System.Exception("[Inventory] HeroSpec is null");
        }

        // Every refill starts unselected, so a reused slot never carries over the previous hero's
        // check.
        SetChecked(false);
        if (OverlaySprite.gameObject.activeSelf)
            OverlaySprite.gameObject.SetActive(false);

        StateLabel.text = string.Empty;

        TargetHeroSpec = heroSpec;
        BaseLevel = baseLevel;

        FaceSprite.spriteName = heroSpec.FaceIconName;
        FaceSprite.MarkAsChanged();

        if (LevelLabel != null)
            LevelLabel.text = string.Format("Lv{0}", 1);

        DebugIdLabel.text = "inactive";
        
        // The property setter also tints the face. The fallback writes only the field, so without
        // a handler the tint stays as it was.
        if (clickHandler != null)
            IsButtonEnabled = clickHandler.CanClickHeroButton(this);
        
        else
            isButtonEnabled = false;
    }

    public bool IsButtonEnabled
    {
        get { return isButtonEnabled; }
        // White means enabled and gray disabled. The setter is public, so outside code can re-tint
        // the slot after selection changes.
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

    /// <summary>
    /// Flips the check state and shows or hides the overlay to match.
    /// </summary>
    public void ToggleCheckState()
    {
        SetChecked(!IsChecked);
    }

    public void SetChecked(bool value)
    {
        isChecked = value;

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

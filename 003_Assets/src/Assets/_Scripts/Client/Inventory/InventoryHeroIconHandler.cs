/*
 * Inventory slot for an owned hero, or for a bare spec, showing face, level, reinforcement, a
 * debug id and a battle or fusion state. UpdateFrom fills it from HeroData and HeroSpec: both null
 * empties the slot, and a null spec throws. The check state has no field of its own, because
 * IsChecked reads the overlay's active flag. SetCheckedWithIndexNumber also writes a queue number
 * into QueueIndexLabel and returns it on uncheck. Clicks come through the assigned
 * ClickOnDragViewHandler, and long presses skip the CanClickHeroButton check.
 */
using System;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class InventoryHeroIconHandler : MonoBehaviour
{
    public UILabel LevelLabel;
    public UILabel AccumLabel;
    public UILabel DebugIdLabel;

    public UISprite FaceSprite;

    public UILabel StateLabel;

    public UILabel QueueIndexLabel;

    public UISprite OverlaySprite;

    public bool IsTweening;
    public Vector3 OriginalGlobalPosition;
    public Vector3 OriginalLocalPosition;
    
    private bool isButtonEnabled;

    public HeroData TargetHeroData;
    public HeroSpec TargetHeroSpec;
    public InventoryHeroIconClickHandlerInterface clickHandler;
    public ClickOnDragViewHandler ClickOnDragViewHandler;

    private bool needUpdate = false;

    public bool IsChecked
    {
        // The overlay's visibility is the check state, so anything that shows or hides the overlay
        // changes IsChecked.
        get { return OverlaySprite.gameObject.activeSelf; }
    }

    void Start()
    {
        if (ClickOnDragViewHandler != null)
            ClickOnDragViewHandler.OnClickedEvent += clickOn_OnClickedEvent;
    }

    private void clickOn_OnClickedEvent(GameObject gObject, bool isLongPress)
    {
        if (clickHandler != null)
        {
            // A long press reaches the handler even when CanClickHeroButton refuses.
            // IsButtonEnabled is not consulted for either kind of press.
            if (isLongPress || clickHandler.CanClickHeroButton(this))
            {
                clickHandler.OnHeroClicked(this, isLongPress);
            }
        }
    }

    #region INTERFACE

    public void SetEmpty()
    {
        clickHandler = null;
        TargetHeroData = null;

        FaceSprite.spriteName = "Icon_Blank";
        FaceSprite.MarkAsChanged();

        DebugIdLabel.text = string.Empty;

        if (LevelLabel != null)
            LevelLabel.text = string.Empty;
        if (AccumLabel != null)
            AccumLabel.text = string.Empty;
        
        if (OverlaySprite.gameObject.activeSelf)
            OverlaySprite.gameObject.SetActive(false);

        StateLabel.text = string.Empty;
        if (QueueIndexLabel != null)
            QueueIndexLabel.text = string.Empty;
    }

    /// <summary>
    /// Party membership is tested first, so a hero that is both in a party and fusing shows
    /// InBattle. Any non-zero OwnerPartyID counts as in a party.
    /// </summary>
    void UpdateStateLabel(HeroData heroData, HeroSpec heroSpec)
    {
        StateLabel.text = string.Empty;
        // party check
        if (heroData != null)
        {
            if (heroData.OwnerPartyID != 0)
            {
                StateLabel.text = ConstString.InBattle;
                return;
            }
            
            // state change
            if(heroData.Actor != null && heroData.Actor.Status.IsDoingFusion == true)
            {
                StateLabel.text = ConstString.InFusion;
                return;
            }
        }
        else
        {
            StateLabel.text = string.Empty;
            return;
        }
    }

    void Update()
    {
        // The flag is cleared before the label is reset, so each request runs on one frame only.
        if(needUpdate)
        {
            needUpdate = false;

            StateLabel.text = string.Empty;
        }
    }

    public void UpdateFrom(InventoryHeroIconClickHandlerInterface clickHandler, HeroData heroData, HeroSpec heroSpec, bool isChecked)
    {
        // Only when both are null does the slot empty. A spec without data is shown as an inactive
        // level 1 hero.
        if (heroData == null && heroSpec == null)
        {
            SetEmpty();
            return;
        }

        this.clickHandler = clickHandler;

        if (heroSpec == null)
        {
            throw new System.Exception("[Inventory] HeroSpec is null");
        }

        // The caller's isChecked is applied as given, so selection can persist across refreshes,
        // unlike the other slot types, which reset it.
        SetChecked(isChecked);

        StateLabel.text = string.Empty;

        TargetHeroData = heroData;
        TargetHeroSpec = heroSpec;

        FaceSprite.spriteName = heroSpec.FaceIconName;
        FaceSprite.MarkAsChanged();

        if (heroData != null)
        {
            if (LevelLabel != null)
                LevelLabel.text = string.Format("Lv{0}", heroData.CurrentLevel);

            if (AccumLabel != null)
            {
                AccumLabel.text = string.Empty;

                // The test reads ReinforceLevel.Level, while the text uses ReinforceLevel's own
                // string form after a plus sign. A level of 0 leaves the label blank.
                if (heroData.ReinforceLevel.Level > 0)
                {
                    AccumLabel.text = string.Format("+{0}", heroData.ReinforceLevel);
                }
            }

            DebugIdLabel.text = heroData.InstanceID.ToString();
        }
        else
        {
            // Spec-only slots show Lv1 and the debug text "inactive".
            if (LevelLabel != null)
                LevelLabel.text = string.Format("Lv{0}", 1);

            DebugIdLabel.text = "inactive";
        }

        if (clickHandler != null)
            IsButtonEnabled = clickHandler.CanClickHeroButton(this);
        else
            isButtonEnabled = false;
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

    public void SetChecked(bool value)
    {
        if (value)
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

    /// <summary>
    /// Returns 0 when checking or when nothing changes. On uncheck it returns the number that was
    /// shown, so a label of "3" returns 3 and is cleared. Unchecking needs QueueIndexLabel to hold
    /// an integer, because Int32.Parse throws on empty or non-numeric text.
    /// </summary>
    public int SetCheckedWithIndexNumber(bool value, int index)
    {
        if (value)
        {
            if (!OverlaySprite.gameObject.activeSelf)
            {
                OverlaySprite.gameObject.SetActive(true);
                QueueIndexLabel.text = index.ToString();
                return 0;
            }
        }
        else
        {
            if (OverlaySprite.gameObject.activeSelf)
            {
                OverlaySprite.gameObject.SetActive(false);
                int prevIndexNum = Int32.Parse(QueueIndexLabel.text.Trim());
                QueueIndexLabel.text = string.Empty;
                return prevIndexNum;
            }
        }

        return 0;
    }
    #endregion
}

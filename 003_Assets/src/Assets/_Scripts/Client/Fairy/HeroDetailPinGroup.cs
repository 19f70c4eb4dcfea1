/*
 * Shows one hero's row of pin buttons and lets the player set or clear that hero's pin. UpdateFrom
 * caches the HeroData and colours the button that matches its stored pin. OnPinClicked writes the
 * new choice back onto that cached hero. Stored pins are one-based and 0 means no pin, while
 * button indices are zero-based, so each conversion adds or subtracts one.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroDetailPinGroup : MonoBehaviour
{
    public List<UIButton> PinButtons;       // 버튼  

    private HeroData TargetHeroData;        // cache

    #region INTERFACE

    public void UpdateFrom(HeroData heroData)
    {
        if (heroData == null)
        {
            SetActivations(false);
            return;
        }
        
        TargetHeroData = heroData;
        SetActivations(true);
        // A PinIndex of 0 becomes -1, which matches no button, so every button turns gray.
        SetChecked(heroData.PinIndex - 1);
    }

    #endregion

    #region IMPLEMENTATION

    void SetChecked(int pinIndex)
    {
        for (int i = 0; i < PinButtons.Count; ++i)
        {
            if (i != pinIndex)
            {
                PinButtons[i].defaultColor = Color.gray;
            }
            else
            {
                // The colour table is indexed by button position, so HeroPinColors needs an entry
                // for every index that can be checked.
                PinButtons[i].defaultColor = ClientConstants.HeroPinColors[i];
            }
        }
    }

    void SetActivations(bool isActivated)
    {
        for (int i = 0; i < PinButtons.Count; ++i)
        {
            if (PinButtons[i].gameObject.activeSelf != isActivated)
            {
                PinButtons[i].gameObject.SetActive(isActivated);
            }
        }
    }

    #endregion

    #region INTERFACE

    public void OnPinClicked(GameObject pinObject)
    {
        if (TargetHeroData == null)
        {
            return;
        }

        for (int i = 0; i < PinButtons.Count; ++i)
        {
            if (PinButtons[i].gameObject == pinObject)
            {
                byte targetPin = (byte)(i + 1);

                // Clicking the pin already chosen clears it. For example, with PinIndex 2, a click
                // on button index 1 sets PinIndex back to 0 and grays that button.
                if (TargetHeroData.PinIndex == targetPin)
                {
                    TargetHeroData.PinIndex = 0;
                    PinButtons[i].defaultColor = Color.gray;
                }
                else
                {
                    SetChecked(i);
                    TargetHeroData.PinIndex = targetPin;
                }
                
                break;
            }
        }
    }

    #endregion
}

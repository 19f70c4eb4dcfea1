/*
 * Drives the difficulty picker in the exploration entry window and the guerrilla icons for the
 * chosen spec. Spec indexes encode difficulty in the hundreds: index % 100 is the area, and Easy,
 * Normal and Hard load the area, area + 100 and area + 200. Each button loads its spec, redraws
 * the guerrilla reward icons and 2x event markers, reports the spec through onSpecChanged and
 * highlights itself. Init presses the button that matches the starting index, so the callback must
 * be set before Init.
 */
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System;
using UnityEngine;

public class UiWinPopUpExplorationReadyGuerrillaDifficultyControl : MonoBehaviour
{
    [SerializeField]
    public UILabel GuerrillaAreaLabel;

    [SerializeField]
    public UISprite[] GuerrillaIcons;

    [SerializeField]
    public UISprite[] GuerrillaDifficultyIcons;

    [SerializeField]
    public GameObject[] GuerrillaX2EventObjects;

    [SerializeField]
    public UILabel[] GuerrillaDifficultyButtonLabels;

    [SerializeField]
    public UISprite[] GuerrillaDifficultyButtonSprites;

    private Action<ExplorationSpec> onSpecChanged;
    private int baseSpecIndex;
    /// <summary>
    /// Flags rebuilt for each spec by SetGuerrillaIcons(spec) and read when the icons are drawn.
    /// </summary>
    private bool goldIconOn;
    private bool expIconOn;

    public void Set_OnSpecChanged(Action<ExplorationSpec> action)
    {
        onSpecChanged = action;
    }

    public void Init(int baseIndex)
    {
        this.baseSpecIndex = baseIndex;

        GuerrillaAreaLabel.text = ConstString.UI_Exploration_GuerrillaAreaLabel;
        GuerrillaDifficultyButtonLabels[0].text = ConstString.UI_Exploration_GuerrillaDifficulty_Easy;
        GuerrillaDifficultyButtonLabels[1].text = ConstString.UI_Exploration_GuerrillaDifficulty_Normal;
        GuerrillaDifficultyButtonLabels[2].text = ConstString.UI_Exploration_GuerrillaDifficulty_Hard;

        // Example: 137 gives difficulty 1 and selects Normal; any index of 200 or more selects
        // Hard.
        var difficulty = (baseSpecIndex / 100);
        if (difficulty == 0)
            OnEasyButtonClicked();
        else if (difficulty == 1)
            OnNormalButtonClicked();
        else
            OnHardButtonClicked();
    }

    public void OnEasyButtonClicked() // Easy
    {
        // With a base of 137, Easy loads 37, Normal loads 137 and Hard loads 237.
        var nextSpecIndex = baseSpecIndex % 100;
        ExplorationSpec spec = GameInstance.Instance.ExplorationSpec.GetSpec(nextSpecIndex);
        ChangeDifficulty(spec);
        SelectButton(0);
    }

    public void OnNormalButtonClicked()
    {
        var nextSpecIndex = baseSpecIndex % 100;
        ExplorationSpec spec = GameInstance.Instance.ExplorationSpec.GetSpec(nextSpecIndex + 100);
        ChangeDifficulty(spec);
        SelectButton(1);
    }

    public void OnHardButtonClicked()
    {
        var nextSpecIndex = baseSpecIndex % 100;
        ExplorationSpec spec = GameInstance.Instance.ExplorationSpec.GetSpec(nextSpecIndex + 200);
        ChangeDifficulty(spec);
        SelectButton(2);
    }

    /// <summary>
    /// The selected index gets its on sprite and a red button, for example index 0 gets
    /// ui_icn_exploration_on_01. All other indexes get their off sprite and a yellow button.
    /// </summary>
    void SelectButton(int index)
    {
        for (int i = 0; i < GuerrillaDifficultyIcons.Length; i++)
        {
            if (i == index)
            {
                GuerrillaDifficultyIcons[i].spriteName = "ui_icn_exploration_on_0" + (i + 1);
            }
            else
            {
                GuerrillaDifficultyIcons[i].spriteName = "ui_icn_exploration_off_0" + (i + 1);
            }
        }

        for (int i = 0; i < GuerrillaDifficultyButtonSprites.Length; i++)
        {
            if (i == index)
            {
                ButtonSpriteProcedure.SetDivideButtonRed(GuerrillaDifficultyButtonSprites[i]);
            }
            else
            {
                ButtonSpriteProcedure.SetDivideButtonYellow(GuerrillaDifficultyButtonSprites[i]);
            }
        }
    }

    void ChangeDifficulty(ExplorationSpec spec)
    {
        SetGuerrillaIcons(spec);
        if(onSpecChanged != null)
            onSpecChanged(spec);
    }

    /// <summary>
    /// Recomputes both flags from scratch for each spec. Scroll reward stages set the gold flag,
    /// Exp stages set the exp flag, and other reward types set nothing.
    /// </summary>
    private void SetGuerrillaIcons(ExplorationSpec spec)
    {
        var guerrillaNames = GameInstance.Instance.ExplorationSpec.FindGuerrillaEventGuerrillaStageUniqueNameList(spec.TargetGuerrillaEventId);

        TurnOffGuerrillaIcons();

        for (int i = 0; i < guerrillaNames.Count; i++)
        {
            var guerrillaStageUniqueName = guerrillaNames[i];
            var guerrillaSpec = GameInstance.Instance.GuerrillaDungeonStageSpec.FindByName(guerrillaStageUniqueName) as GuerrillaDungeonStageSpec;
            if (guerrillaSpec.GuerrillaRewardType == GuerrillaRewardType.Scroll)
            {
                TurnOnGoldGuerrillaIcon();
            }
            else if (guerrillaSpec.GuerrillaRewardType == GuerrillaRewardType.Exp)
            {
                TurnOnExpGuerrillaIcon();
            }
        }

        SetGuerrillaIcons();
    }

    private void TurnOffGuerrillaIcons()
    {
        goldIconOn = false;
        expIconOn = false;
    }

    private void TurnOnGoldGuerrillaIcon()
    {
        goldIconOn = true;
    }

    private void TurnOnExpGuerrillaIcon()
    {
        expIconOn = true;
    }

    /// <summary>
    /// Clears every slot, then fills from slot 0: gold first with exp after it, or exp alone in
    /// slot 0, each with its 2x marker while that event is running. GuerrillaX2EventObjects is
    /// indexed using GuerrillaIcons' length.
    /// </summary>
    private void SetGuerrillaIcons()
    {
        for (int i = 0; i < GuerrillaIcons.Length; i++)
        {
            GuerrillaIcons[i].spriteName = string.Empty;
            GuerrillaX2EventObjects[i].SetActive(false);
        }
        if (goldIconOn)
        {
            GuerrillaIcons[0].spriteName = $"ui_img_guerrilla1";
            if (hasGold2xEvent())
            {
                GuerrillaX2EventObjects[0].SetActive(true);
            }
            if (expIconOn)
            {
                GuerrillaIcons[1].spriteName = $"ui_img_guerrilla2";
                if (hasExp2xEvent())
                {
                    GuerrillaX2EventObjects[1].SetActive(true);
                }
            }
        }
        else if (expIconOn)
        {
            GuerrillaIcons[0].spriteName = $"ui_img_guerrilla2";
            if (hasExp2xEvent())
            {
                GuerrillaX2EventObjects[0].SetActive(true);
            }
        }
    }

    /// <summary>
    /// The gold event counts as running when the event info and its gold record exist and the
    /// current time is not past GMTEndTime; a time equal to the end still counts.
    /// </summary>
    private bool hasGold2xEvent()
    {
        var myEventInfo = GameInstance.Instance.PlayerData.AccountData.EventInfo;
        if (myEventInfo == null)
        {
            return false;
        }

        var goldx2EventInfo = myEventInfo.GuerrillaGoldx2EventInfo;
        if (goldx2EventInfo == null)
        {
            return false;
        }

        var remainEventTime = TimeManager.Now();
        var goldx2EndTime = goldx2EventInfo.GMTEndTime;
        if (remainEventTime > goldx2EndTime)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Applies the same rule as hasGold2xEvent, read from the exp event record.
    /// </summary>
    private bool hasExp2xEvent()
    {
        var myEventInfo = GameInstance.Instance.PlayerData.AccountData.EventInfo;
        if (myEventInfo == null)
        {
            return false;
        }

        var expx2EventInfo = myEventInfo.GuerrillaExpx2EventInfo;
        if (expx2EventInfo == null)
        {
            return false;
        }

        var remainEventTime = TimeManager.Now();
        var expx2EndTime = expx2EventInfo.GMTEndTime;
        if (remainEventTime > expx2EndTime)
        {
            return false;
        }

        return true;
    }
}

/*
 * Binds the stage's friend actors to the skill buttons in order and refreshes each bound button on
 * every update. With auto battle on, any button whose skill is usable is fired as if it had been
 * dragged. Buttons beyond the party size are cleared and then skipped.
 */
using System.Collections.Generic;
using UnityEngine;

// The skill buttons of the party in a dungeon, with the auto battle that fires the skills by itself.
public class ModuleDungeonHeroSkillControlUI : MonoBehaviour
{
    public GameObject SkillButtonBase;
    public List<ModuleDungeonHeroSkillButton> SkillButtons = new List<ModuleDungeonHeroSkillButton>();
    public GameObject AutoBattleButton;
    public GameObject AutoBattleMark;

    public bool AutoBattleFlag { get; private set; }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Init(StageData stage, bool needAutoMark)
    {
        AutoBattleButton.SetActive(needAutoMark);
        // Each Init starts with auto battle off, even if it was on in the previous stage.
        DisableAutoBattle();

        var heroes = stage.LevelData.FriendActors;
        // Button i gets friend actor i. With three heroes and five buttons, buttons 3 and 4 are
        // cleared and hidden.
        for (int i = 0; i < SkillButtons.Count; i++)
        {
            if (i < heroes.Count)
                SkillButtons[i].Init(heroes[i].HeroData);
            else
                SkillButtons[i].Clear();
        }
    }

    public void EnableSkillButtons()
    {
        SetSkillButtonsEnabled(true);
    }

    public void DisableSkillButtons()
    {
        SetSkillButtonsEnabled(false);
    }

    private void SetSkillButtonsEnabled(bool enabled)
    {
        foreach (var button in SkillButtons)
        {
            button.SetButtonEnabled(enabled);
        }
    }

    public void ResetSkillButtons()
    {
        foreach (var button in SkillButtons)
        {
            button.Clear();
        }
    }

    public void UpdateContents(float deltaTime)
    {
        foreach (var button in SkillButtons)
        {
            // Cleared buttons have no hero, so auto battle and refreshing never touch them.
            if (button.TargetHero == null)
                continue;

            button.UpdateContents(deltaTime);

            // The refresh runs first, so HasUsableSkill is checked against the status just
            // updated.
            if (AutoBattleFlag && button.HasUsableSkill)
                button.OnSkillButtonDragedEnough();
        }
    }

    public void OnHeroSkillFire(HeroData hero)
    {
        // Matches by HeroData reference; a hero without a button is ignored.
        var button = SkillButtons.Find(x => x.TargetHero == hero);
        if (button != null)
            button.UpdateContents(0f);
    }

    public void EnableAutoBattle()
    {
        AutoBattleFlag = true;
        AutoBattleMark.SetActive(true);
    }

    public void DisableAutoBattle()
    {
        AutoBattleFlag = false;
        AutoBattleMark.SetActive(false);
    }

    public void OnAutoBattleButtonClicked()
    {
        if (AutoBattleFlag)
            DisableAutoBattle();
        else
            EnableAutoBattle();
    }
}

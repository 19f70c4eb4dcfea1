using System;

// Whether a skill button's skill can be used now; tells who listens when it stops being usable.
public class ModuleDungeonHeroSkillButtonStatus
{
    private Action onSkillDisabled;

    public bool IsSkillUsable { get; private set; }

    public void Set_OnSkillDisabled(Action handler)
    {
        onSkillDisabled = handler;
    }

    public void UpdateStatus(bool isSkillUsable)
    {
        bool disabled = IsSkillUsable && !isSkillUsable;
        IsSkillUsable = isSkillUsable;

        if (disabled && onSkillDisabled != null)
            onSkillDisabled();
    }
}

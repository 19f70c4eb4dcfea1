/*
 * One party hero's skill button, which fires the hero's force skill when dragged upward. A press
 * is taken only while HasUsableSkill holds. Upward deltas then add up and move the contents; at
 * fireDragDistance the skill fires through the hero's ActiveSkillController and the drag ends.
 * UpdateContents refreshes the usable effect and the status object, which reports when the skill
 * stops being usable.
 */
using System.Linq;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The active skill button of one party hero in a dungeon: dragged up far enough, it fires the hero's skill.
public class ModuleDungeonHeroSkillButton : MonoBehaviour
{
    /// <summary>
    /// Measured in summed positive y drag deltas only; downward movement never takes distance away.
    /// </summary>
    private const float fireDragDistance = 50f;

    public GameObject ButtonContents;
    public UITexture SkillIconTexture;
    public GameObject UsableEffect;
    public GameObject PressedEffect;

    private readonly ModuleDungeonHeroSkillButtonStatus statusController = new ModuleDungeonHeroSkillButtonStatus();
    private bool isButtonEnabled;
    private bool isDragging;
    private float dragDistance;
    private Vector3 contentsPosition;

    public ModuleDungeonHeroSkillButtonStatus StatusController
    {
        get { return statusController; }
    }

    public HeroData TargetHero { get; private set; }

    public bool HasUsableSkill
    {
        get
        {
            // All four must hold: the button enabled by SetButtonEnabled, a hero, a spawned actor,
            // and the actor's status allowing the skill.
            return isButtonEnabled && TargetHero != null && TargetHero.Actor != null
                && TargetHero.Actor.Status.IsActiveSkillUsable;
        }
    }

    public void Init(HeroData hero)
    {
        TargetHero = hero;
        gameObject.SetActive(true);

        // The icon comes from the first skill of type Active, while firing and the tutorial check
        // use ForceSkill.
        var skill = hero.HeroSkill.ActiveSkills.FirstOrDefault(x => x.Type == SkillType.Active);
        if (skill != null)
        {
            GameInstance.Instance.ResourceManager.StartCoroutine(
                GameInstance.Instance.SkillIconTextureResourceManager.SetTextureCoroutine(SkillIconTexture, skill.UiIconName));
        }

        PressedEffect.SetActive(false);
        UpdateContents(0f);
    }

    public void Clear()
    {
        TargetHero = null;
        isDragging = false;
        // Passing false here fires the disabled handler if the skill had been usable.
        statusController.UpdateStatus(false);
        gameObject.SetActive(false);
    }

    public void SetButtonEnabled(bool enabled)
    {
        isButtonEnabled = enabled;
        UpdateContents(0f);
    }

    public void UpdateContents(float deltaTime)
    {
        bool usable = HasUsableSkill;
        UsableEffect.SetActive(usable);
        statusController.UpdateStatus(usable);

        // the intro battle's tutorial waits for a hero's skill to be ready
        if (usable && GameInstance.Instance.TutorialManager.CheckFullMana && TargetHero.FindUsableSkill(SkillType.ForceSkill) != null)
            GameInstance.Instance.TutorialManager.CheckFullMana = false;
    }

    public void OnSkillButtonPressed()
    {
        PressedEffect.SetActive(true);
    }

    public void OnSkillButtonReleased()
    {
        PressedEffect.SetActive(false);
    }

    public void OnSkillButtonDragedEnough()
    {
        // Checked again here because auto battle calls this directly, without any press.
        if (!HasUsableSkill)
            return;

        TargetHero.ActiveSkillController.UseSkill();
        UpdateContents(0f);
    }

    #region NGUI

    void OnPress(bool isDown)
    {
        if (isDown && HasUsableSkill)
        {
            isDragging = true;
            dragDistance = 0f;
            // The rest position is kept so StopDragging can put the contents back exactly.
            contentsPosition = ButtonContents.transform.localPosition;
            OnSkillButtonPressed();
        }
        else if (!isDown && isDragging)
        {
            StopDragging();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!isDragging || delta.y <= 0f)
            return;

        dragDistance += delta.y;
        ButtonContents.transform.localPosition = contentsPosition + new Vector3(0f, dragDistance, 0f);

        // Example: deltas of 20, 20 and 15 reach 55 on the third, so the skill fires once and the
        // contents snap back. Releasing before 50 fires nothing.
        if (dragDistance >= fireDragDistance)
        {
            OnSkillButtonDragedEnough();
            // Ending the drag here keeps further deltas in the same press from firing the skill
            // again.
            StopDragging();
        }
    }

    private void StopDragging()
    {
        isDragging = false;
        ButtonContents.transform.localPosition = contentsPosition;
        OnSkillButtonReleased();
    }

    #endregion
}

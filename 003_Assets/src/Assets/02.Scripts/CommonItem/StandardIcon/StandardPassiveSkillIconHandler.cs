/*
 * Shows a passive skill as a tappable icon made from a prefab under a parent. UpdateFrom must run
 * before a tap does anything: it stores the skill, level and flags that OnClick later passes to
 * the skill detail popup, and it sets the level label and gray fader at once. The icon texture
 * loads in a coroutine started on the resource manager rather than on this icon.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The standard icon of a passive skill.
public class StandardPassiveSkillIconHandler : MonoBehaviour
{
    private const string prefabPath = "UI2/StandardIcon/StandardPassiveSkillIcon";

    public UITexture SkillIconTexture;
    public UILabel LevelLabel;
    public GameObject Contents;
    public GameObject Fader;

    /// <summary>
    /// Kept only so that OnClick can pass the values of the last UpdateFrom on to the popup.
    /// </summary>
    private bool forDisplay;
    private bool skillEnabled;
    private int skillLevel;

    public PassiveSkillSpec TargetSkill { get; private set; }

    public static StandardPassiveSkillIconHandler CreateIconObjectUnder(GameObject parent)
    {
        return StandardIconProcedure.CreateUnder<StandardPassiveSkillIconHandler>(parent, prefabPath);
    }

    // forDisplay: shown only, a tap opens nothing; enabled: false grays the skill out.
    public void UpdateFrom(PassiveSkillSpec skill, int skillLevel, bool forDisplay, bool enabled = true)
    {
        TargetSkill = skill;
        this.skillLevel = skillLevel;
        this.forDisplay = forDisplay;
        skillEnabled = enabled;

        gameObject.SetActive(true);
        Contents.SetActive(true);

        GameInstance.Instance.ResourceManager.StartCoroutine(
            GameInstance.Instance.SkillIconTextureResourceManager.SetTextureCoroutine(SkillIconTexture, skill.SkillIcon));
        LevelLabel.text = string.Format("Lv{0}", skillLevel);
        Fader.SetActive(!enabled);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        // Display-only icons and icons that UpdateFrom never filled ignore taps.
        if (forDisplay || TargetSkill == null)
            return;

        UiWinPopUpSkillDetail.Create(null, TargetSkill, skillLevel, skillEnabled);
    }
}

/*
 * Shows an active skill as an icon with its level, made from a prefab under a parent. UpdateFrom
 * sets the target, turns the icon and its contents on, starts the texture load on the resource
 * manager and writes the label. Hide only turns the object off and keeps TargetSkill.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The standard icon of an active skill.
public class StandardSkillIconHandler : MonoBehaviour
{
    private const string prefabPath = "UI2/StandardIcon/StandardSkillIcon";

    public UITexture SkillIconTexture;
    public UILabel LevelLabel;
    public GameObject Contents;

    public SkillSpec TargetSkill { get; private set; }

    public static StandardSkillIconHandler CreateIconObjectUnder(GameObject parent)
    {
        return StandardIconProcedure.CreateUnder<StandardSkillIconHandler>(parent, prefabPath);
    }

    public void UpdateFrom(SkillSpec skill, int skillLevel)
    {
        TargetSkill = skill;
        gameObject.SetActive(true);
        Contents.SetActive(true);

        GameInstance.Instance.ResourceManager.StartCoroutine(
            GameInstance.Instance.SkillIconTextureResourceManager.SetTextureCoroutine(SkillIconTexture, skill.UiIconName));
        // Level 3 reads "Lv3".
        LevelLabel.text = string.Format("Lv{0}", skillLevel);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

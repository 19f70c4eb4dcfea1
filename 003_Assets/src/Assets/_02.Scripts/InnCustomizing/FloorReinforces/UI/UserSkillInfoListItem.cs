using Inn.Network.API.Definitions.Spec;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    // A row of the user's skills in the inn management's user tab: the skill's icon and name;
    // a row without a skill (null) is an empty slot. A tap shows the skill's detail.
    public class UserSkillInfoListItem : BaseListItem
    {
        public StandardSkillIconDefaultHolder SkillIcon;
        public UILabel SkillNameLabel;
        public UnityEngine.GameObject EmptySlot;

        private SkillSpec skill;

        public override void OnSetItemData(int index, object obj)
        {
            base.OnSetItemData(index, obj);
            // Anything that is not a SkillSpec, null included, becomes an empty slot.
            skill = obj as SkillSpec;
            Refresh();
        }

        public void Refresh()
        {
            EmptySlot.SetActive(skill == null);

            if (skill == null)
            {
                SkillIcon.Icon.Hide();
                SkillNameLabel.text = string.Empty;
                return;
            }

            SkillIcon.Icon.UpdateFrom(skill, SkillLevel());
            SkillNameLabel.text = GameInstance.Instance.SkillNameLangSpec.FindByName(skill.UiNameId);
        }

        /// <summary>
        /// Every row shows the same level, taken from the user's hero skill rather than from the
        /// individual skill.
        /// </summary>
        private static int SkillLevel()
        {
            return GameInstance.Instance.User.HeroSkill.SkillLevel;
        }

        void OnClick()
        {
            if (skill != null)
            {
                UiWinPopUpSkillDetail.Create(skill, null, SkillLevel(), false);
            }
        }
    }
}

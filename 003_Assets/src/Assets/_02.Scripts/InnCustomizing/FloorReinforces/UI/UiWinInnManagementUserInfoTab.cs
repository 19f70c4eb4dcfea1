/*
 * Fills the profile tab with the mascot face, name, level, experience bar and active skill list.
 * Init loads the mascot texture, then runs InitInfo and InitSkills. Refresh refreshes the existing
 * skill items and reruns InitInfo, but does not rebuild the skill list or reload the mascot. The
 * mascot button opens a selection popup and sends the choice through the network account API. The
 * callback passed to that call updates the local mascot data and texture.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Linq;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    public class UiWinInnManagementUserInfoTab : UnityEngine.MonoBehaviour
    {
        public UITexture Mascot;
        public UILabel UserLevel;
        public UILabel UserName;
        public UILabel ModifyUserNameButtonLabel;
        public UIProgressBar ExpProgressBar;
        public UILabel Exp;
        public UILabel SkillListTitle;
        public AdvenceListContent UserSkillInfoList;

        public void Init()
        {
            var mascotInfo = GameInstance.Instance.PlayerData.AccountData.AccountMascot;
            // With no mascot set, the texture is left unchanged.
            if (mascotInfo != null)
            {
                // Enumerable.First throws if no hero spec matches the mascot's Grade and SetID.
                var heroSpec = global::System.Linq.Enumerable.First(GameInstance.Instance.HeroSpec.specManager.GetAllSpecList(), r => r.Grade == mascotInfo.Grade && r.SetID == mascotInfo.SetID);
                GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(Mascot, heroSpec.FaceIconName));
            }

            InitInfo();
            InitSkills();
        }

        private void InitSkills()
        {
            SkillListTitle.text = ConstString.UI_UserSkillTitle;

            var list = new List<object>();
            var skillList = GameInstance.Instance.User.HeroSkill.ActiveSkills;
            for (var i = 0; i < skillList.Count; i++)
            {
                list.Add(skillList[i]);
            }

            // Two null entries are appended after the active skills. For example, 3 skills give a
            // list of 5 items.
            list.Add(null);
            list.Add(null);
            UserSkillInfoList.SetData(list);
        }

        private void InitInfo()
        {
            var accountData = GameInstance.Instance.PlayerData.AccountData;
            var level = accountData.AccountLevel;

            UserName.text = accountData.UserName;
            UserLevel.text = string.Format("Lv. {0}", level);
            ModifyUserNameButtonLabel.text = ConstString.UI_ModifyUserNameButtonLabel;
            // When there is no spec for the next level, the account is at the last level, so the
            // bar is full and the label reads "MAX".
            var nextLevelSpec = GameInstance.Instance.PlayerLevelSpec.Find(level + 1);
            if (null == nextLevelSpec)
            {
                ExpProgressBar.value = 1.0f;
                Exp.text = string.Format("MAX");
                return;
            }
            
            long currentExp = GameInstance.Instance.PlayerData.AccountData.AccountExp; 
            var nextLevelExp = nextLevelSpec.Exp;
            // Both values are cast to float, so this is not integer division. For example, 450 of
            // 1000 gives 0.45. The current exp is compared directly with the next level spec's
            // Exp.
            float progress = (float)currentExp / (float)nextLevelExp;
            ExpProgressBar.value = progress;
            Exp.text = string.Format("{0}/{1}", currentExp, nextLevelExp);
        }

        public void OnChangeUserNameButtonClicked()
        {
            Assets._02.Scripts.Account.UiWinPopupChangeUserName.Create();
        }

        public void OnClickChangeIconButton()
        {
            // The local mascot data and the face texture change only inside the callback handed to
            // SetAccountMascot, using the SetID and grade captured from the chosen hero.
            Assets._02.Scripts.AccountMascot.UIWinPopupAccountMascotSelection.Create(heroData => {
                var spec = heroData.HeroSpec;
                int setID = spec.SetID;
                HeroGrade grade = spec.Grade;
                GameInstance.Instance.Network.Account.SetAccountMascot(setID, grade, () =>
                {
                    AccountMascotInfo mascotInfo = new AccountMascotInfo()
                    {
                        SetID = setID,
                        Grade = grade
                    };
                    GameInstance.Instance.PlayerData.AccountData.AccountMascot = mascotInfo;

                    GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(Mascot, heroData.HeroSpec.FaceIconName));
                });
            });
        }

        public void Refresh()
        {
            UserSkillInfoList.ForEachListItem(baseItem =>
            {
                var item = baseItem as UserSkillInfoListItem;
                if (item != null)
                {
                    item.Refresh();
                    return true;
                }
                return false;
            });

            // InitInfo is rerun so that name, level and experience changes made elsewhere show up.
            InitInfo();
        }
    }
}

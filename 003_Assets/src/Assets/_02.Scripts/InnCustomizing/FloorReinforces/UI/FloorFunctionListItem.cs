/*
 * Fills one row of the floor list for a single floor type. If the player has no LevelData for that
 * type, the row shows the floor name and the main quest that opens it. Otherwise it shows an icon,
 * the name with the level, and up to two description/value lines built from the floor's
 * InnManagementSpec. OnSetItemData and Refresh both go through Init, which picks the disabled or
 * enabled view. Quest floors show the pub additional reward labels in place of a second
 * description line, and the public static helpers build text that other callers can reuse.
 */
namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    using global::System.Linq;
    using Inn.Network.API.Definitions.Spec;
    using Inn.Network.API.Definitions.Types;
    using global::System;
    using global::System.Collections.Generic;
    using UnityEngine;

    public class FloorFunctionListItem : BaseListItem
    {
        public GameObject EnabledGroup;
        public UILabel EnabledTitleLabel;
        public UISprite Icon;
        public GameObject DescGroup1;
        public UILabel Desc1;
        public UILabel ValueLabel1;
        public GameObject DescGroup2;
        public UILabel Desc2;
        public UILabel ValueLabel2;
        public GameObject PubAdditionalRewardDescGroup;
        public UILabel PubAdditionalRewardDescLabelGold;
        public UILabel PubAdditionalRewardDescLabelStamina;
        public UILabel PubAdditionalRewardDescLabelGem;
        public UILabel PubAdditionalRewardDescLabelHonorPoint;

        public GameObject DisabledGroup;
        public UILabel DisabledTitleLabel;
        public UILabel DisabledDescLabel;

        /// <summary>
        /// Set from the list item data; every lookup in Init and its helpers uses it.
        /// </summary>
        private LevelType connectedLevelType;

        public override void OnSetItemData(int index, object obj)
        {
            base.OnSetItemData(index, obj);
            // The item object must be a boxed LevelType, or the unboxing cast throws.
            connectedLevelType = (LevelType)obj;
            Init();
        }

        private void Init()
        {
            LevelData levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(connectedLevelType);
            // A missing LevelData means the floor is not open yet, so the locked view is shown.
            if(null == levelData)
            {
                DisabledGroup.gameObject.SetActive(true);
                EnabledGroup.gameObject.SetActive(false);
                InitDisabled();
            }
            else
            {
                DisabledGroup.gameObject.SetActive(false);
                EnabledGroup.gameObject.SetActive(true);
                InitEnabled(levelData);
            }
        }

        private void InitDisabled()
        {
            // The same format string as the enabled title is reused after stripping BBCode and
            // removing the "Lv.{1} " part, so only the floor name is filled in.
            string formatOriginal = BBCodeProcedure.RemoveBBCode(ConstString.UI_FloorReinforce_FloorNameLevelFormat);
            const string toRemove = "Lv.{1} ";
            formatOriginal = formatOriginal.Replace(toRemove, string.Empty);
            DisabledTitleLabel.text = string.Format(formatOriginal, FloorReinforceListItem.GetLevelName(connectedLevelType));

            // The lock message shows the localized title and the ID of the main quest that opens
            // this floor type.
            MainQuestSpec mainQuestSpec = GameInstance.Instance.MainQuestSpecManager.GetLevelOpenSpec(connectedLevelType);
            string lockStr = string.Format(
                ConstString.UI_CannotExplorationPopUpMsgFormat_Complete,
                GameInstance.Instance.PubRequestTitleLang.FindByName(mainQuestSpec.UiNameID),
                mainQuestSpec.Id);

            DisabledDescLabel.text = lockStr;
        }

        private void InitEnabled(LevelData levelData)
        {
            Icon.spriteName = LevelTypeProcedure.GetIconName(connectedLevelType);

            int level = levelData.Level;

            // This is the full format, with the level filled into the {1} placeholder that
            // InitDisabled removes.
            EnabledTitleLabel.text = string.Format(ConstString.UI_FloorReinforce_FloorNameLevelFormat, FloorReinforceListItem.GetLevelName(connectedLevelType), level);

            SetDescAndValues(level);
        }

        private void SetDescAndValues(int level)
        {
            List<KeyValuePair<string, string>> descAndValue = GetUiDescAndValue(connectedLevelType, level);

            // Every optional group is hidden first, so a reused row does not keep groups left over
            // from its previous item.
            DescGroup1.SetActive(false);
            DescGroup2.SetActive(false);
            PubAdditionalRewardDescGroup.SetActive(false);

            if (descAndValue.Count > 0)
            {
                DescGroup1.SetActive(true);
                KeyValuePair<string, string> pair1 = descAndValue[0];
                SetDescValue(pair1, DescGroup1, Desc1, ValueLabel1);
            }

            // On Quest floors any second pair is ignored and the reward group is shown instead.
            // DescGroup1 moves to DescGroup2's y mirrored (-20 becomes 20) even when there is no
            // pair to show.
            if (connectedLevelType == LevelType.Quest)
            {
                SetPubAdditionalRewardDescValue(level, PubAdditionalRewardDescLabelGold, PubAdditionalRewardDescLabelStamina, PubAdditionalRewardDescLabelGem, PubAdditionalRewardDescLabelHonorPoint);

                PubAdditionalRewardDescGroup.SetActive(true);

                Vector3 localPosition = DescGroup2.transform.localPosition;
                localPosition.y *= -1;
                DescGroup1.transform.localPosition = localPosition;
            }
            else if (descAndValue.Count > 1)
            {
                DescGroup2.SetActive(true);
                KeyValuePair<string, string> pair2 = descAndValue[1];
                SetDescValue(pair2, DescGroup2, Desc2, ValueLabel2);

                // With two lines, DescGroup1 sits at the mirror of DescGroup2's y, opposite it
                // across the row's centre.
                Vector3 localPosition = DescGroup2.transform.localPosition;
                localPosition.y *= -1;
                DescGroup1.transform.localPosition = localPosition;
            }
            else
            {
                // A single line, or none, is centred vertically at y = 0.
                Vector3 localPosition = DescGroup1.transform.localPosition;
                localPosition.y = 0;
                DescGroup1.transform.localPosition = localPosition;
            }
        }

        /// <summary>
        /// Activates both the group and the value label, so a row hidden earlier becomes visible.
        /// </summary>
        public static void SetDescValue(KeyValuePair<string, string> descAndValue, GameObject DescGroup, UILabel DescLabel, UILabel ValueLabel)
        {
            DescLabel.text = descAndValue.Key;
            DescGroup.SetActive(true);
            ValueLabel.text = descAndValue.Value;
            ValueLabel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each label gets the pub spec manager's additional reward for the given floor level.
        /// </summary>
        public static void SetPubAdditionalRewardDescValue(int level, UILabel goldLabel, UILabel staminaLabel, UILabel gemLabel, UILabel honorLabel)
        {
            var pubSpecManager = GameInstance.Instance.PubRequestSpecManager;
            goldLabel.text = pubSpecManager.GetAdditionalRewardGold(level).ToString();
            staminaLabel.text = pubSpecManager.GetAdditionalRewardStamina(level).ToString();
            gemLabel.text = pubSpecManager.GetAdditionalRewardGem(level).ToString();
            honorLabel.text = pubSpecManager.GetAdditionalRewardHonorPoint(level).ToString();
        }

        public void Refresh()
        {
            Init();
        }

        /// <summary>
        /// Builds up to two pairs, slot 1 first and then slot 2. A slot whose unique name
        /// IsEmptyOrNoneString accepts is skipped, so a filled slot 2 lands at index 0 when slot 1
        /// is empty. The value is computed from the spec's own FloorLevelType and Class, not from
        /// the arguments.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetUiDescAndValue(LevelType levelType, int level)
        {
            List<KeyValuePair<string, string>> descAndValueList = new List<KeyValuePair<string, string>>();
            InnManagementSpec spec = GameInstance.Instance.InnManagementSpecManager.TryGet(level, levelType);

            if (!CommonCalculator.IsEmptyOrNoneString(spec.FloorInfoStrUniqueName1))
            {
                string uiDesc = GameInstance.Instance.InnManagementLang.FindByName(spec.FloorInfoStrUniqueName1);
                string uiValue = GetUiValue(spec.FloorLevelType, spec.FloorInfoStrDataType1, spec.Class);

                descAndValueList.Add(new KeyValuePair<string, string>(uiDesc, uiValue));
            }
            if (!CommonCalculator.IsEmptyOrNoneString(spec.FloorInfoStrUniqueName2))
            {
                string uiDesc = GameInstance.Instance.InnManagementLang.FindByName(spec.FloorInfoStrUniqueName2);
                string uiValue = GetUiValue(spec.FloorLevelType, spec.FloorInfoStrDataType2, spec.Class);

                descAndValueList.Add(new KeyValuePair<string, string>(uiDesc, uiValue));
            }
            return descAndValueList;
        }

        /// <summary>
        /// Returns an empty string for None. Each floor type answers only the data types listed in
        /// its case; any other pairing reaches the final empty return.
        /// </summary>
        public static string GetUiValue(LevelType levelType, FloorInfoDataType dataType, int level)
        {
            if (dataType == FloorInfoDataType.None)
            {
                return string.Empty;
            }

            switch (levelType)
            {
                case LevelType.Tavern:
                    {
                        InnOwnerRoomSpec spec = GameInstance.Instance.InnOwnerRoomSpecManager.GetSpec(level);
                        if (dataType == FloorInfoDataType.FloorReinforceLevelLimit)
                        {
                            return spec.FloorReinforceLevelLimit.ToString();
                        }
                    }
                    break;
                case LevelType.Bedroom:
                    {
                        BedroomSpec spec = GameInstance.Instance.BedroomSpecManager.GetSpec(level);
                        // The passive skill is read at level 0. Attack and Defense are shown
                        // multiplied by 100 with at most two decimals, so 0.125 becomes "12.5".
                        PassiveSkillSpec passiveSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(spec.PassiveID, 0);
                        if (dataType == FloorInfoDataType.ChangeModelVal)
                        {
                            return (passiveSkillSpec.Attack * 100.0f).ToString("0.##");
                        }
                        else if (dataType == FloorInfoDataType.DefASpeedVal)
                        {
                            return (passiveSkillSpec.Defense * 100.0f).ToString("0.##");
                        }
                    }
                    break;
                case LevelType.Blacksmith:
                    {
                        BlacksmithSpec spec = GameInstance.Instance.BlacksmithSpecManager.GetSpecOfLevel(level);
                        if (dataType == FloorInfoDataType.BlackSUnlockPossibility)
                        {
                            // Shown as a "min~max" range of unlock levels.
                            return string.Format("{0}~{1}", spec.UnlockLvMin, spec.UnlockLvMax);
                        }
                    }
                    break;
                case LevelType.Lobby:
                    {
                        LobbySpec spec = GameInstance.Instance.LobbySpecManager.GetSpecOfLevel(level);
                        if (dataType == FloorInfoDataType.AddFriendsLimit)
                        {
                            return spec.AddFriendsLimit.ToString();
                        }
                    }
                    break;
                case LevelType.Quest:
                    {
                        PubRequestSpecManager spec = GameInstance.Instance.PubRequestSpecManager;
                        if (dataType == FloorInfoDataType.PubRequestCount)
                        {
                            return spec.GetRequestMax(level).ToString();
                        }
                    }
                    break;
                case LevelType.Restaurant:
                    {
                        if (dataType == FloorInfoDataType.RestaurantMenuOpenCount)
                        {
                            var itemDropSetSpecManager = GameInstance.Instance.ItemDropSetManager;

                            // Counts the restaurant specs whose MakeLevel is at most the level:
                            // with MakeLevels 1, 1 and 3 at level 2, the result is "2".
                            return GameInstance.Instance.RestaurantSpecManager.GetAllSpecs().Where(spec => spec.MakeLevel <= level).Count().ToString();
                        }
                    }
                    break;
                case LevelType.Alchemy:
                    {
                        if (dataType == FloorInfoDataType.AlchemyMenuOpenCount)
                        {
                            // Counts the alchemy specs AvailableSpec returns for this level.
                            int count = GameInstance.Instance.AlchemySpecManager.AvailableSpec(level).Count;
                            return count.ToString();
                        }
                    }
                    break;
                // Both branches fetch the training room spec for the level separately.
                case LevelType.TrainingRoom:
                    if (dataType == FloorInfoDataType.TrainingExp)
                    {
                        var spec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(level);
                        return spec.TrainingExp.ToString();
                    }
                    else if (dataType == FloorInfoDataType.TrainingHeroCount)
                    {
                        var spec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(level);
                        return spec.MaxTraineeCount.ToString();
                    }
                    break;
                default:
                    break;
            }

            return string.Empty;
        }
    }
}

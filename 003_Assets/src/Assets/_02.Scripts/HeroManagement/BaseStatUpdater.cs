/*
 * Fills a column of name/value label pairs with a hero's stats as they would be at a chosen
 * reinforce level. UpdateForm builds a throwaway hero from the current one with the requested
 * reinforce level and copies its equipment and foe type onto it. It then writes battle power into
 * row 0 and one stat per later row, in the order of BattleParamTypes, all through
 * UpdateSingleLabelFrom. The colour set by SetColor stays in effect and wraps every value written
 * after it. Clear blanks every row except row 0.
 */
using System;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;

namespace Assets._02.Scripts.HeroManagement
{
    public class BaseStatUpdater : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Parallel to ValueLabelList, and at least as long: row i of both arrays shows the same
        /// stat.
        /// </summary>
        public UILabel[] NameLabelList;

        /// <summary>
        /// Row 0 always holds battle power; row i (i ≥ 1) holds BattleParamTypes[i - 1], so this
        /// array can have at most 18 entries (17 stats plus the battle power row).
        /// </summary>
        public UILabel[] ValueLabelList;

        /// <summary>
        /// Colour wrapped around each value as "[bbCode]value[-]"; while null, values are written
        /// unwrapped.
        /// </summary>
        private string bbCode;

        /// <summary>
        /// Display order of rows 1..17: row 1 is attack and row 17 is block reduce. No entry is
        /// BattlePower or UseSkill, so the switch branches for those two are not reached with this
        /// table.
        /// </summary>
        private static ParamType[] BattleParamTypes =
        {
            ParamType.HeroBPAttack,
            ParamType.HeroBPArcherDef,
            ParamType.HeroBPWizardDef,
            ParamType.HeroBPHealthPoint,
            ParamType.HeroExplorationPoint,
            ParamType.HeroBlacksmithPoint,
            ParamType.HeroCookPoint,
            ParamType.HeroAlchemyPoint,
            ParamType.HeroBuildPoint,
            ParamType.HeroBPCritical,
            ParamType.HeroBPBombCriDamage,
            ParamType.HeroBPMana,
            ParamType.HeroBPManaGain,
            ParamType.HeroBPAccuracy,
            ParamType.HeroBPDodge,
            ParamType.HeroBPBlockRate,
            ParamType.HeroBPBlockReduce
        };

        /// <summary>
        /// Affects only values written after the call; pass null to stop wrapping.
        /// </summary>
        public void SetColor(string bbCode)
        {
            this.bbCode = bbCode;
        }
        
        public void UpdateForm(HeroData curHeroData, int reinforceLevel)
        {
            // The preview hero gets a fresh temporary ID instead of reusing curHeroData's own ID.
            long tempID = ClientConstants.GenerateTempID();

            // Level, exp, reinforce point, skills and labor points come from curHeroData; only the
            // reinforce level is replaced by reinforceLevel.
            HeroData aHero = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataWithoutActor(
                curHeroData.HeroSpec.UniqueName,
                tempID,
                curHeroData.CurrentLevel,
                curHeroData.CurrentExp,
                reinforceLevel,
                curHeroData.ReinforceLevel.Point,
                curHeroData.HeroSkill.GenSkillInfo(),
                false,
                curHeroData.ExplorationPoint,
                curHeroData.BlacksmithPoint,
                curHeroData.CookPoint,
                curHeroData.AlchemyPoint,
                curHeroData.BuildPoint,
                false);

            // Runs before any stat is read, so every value below is computed on a hero that
            // carries curHeroData's equipment and foe type.
            GameInstance.Instance.PlayerData.HeroManager.CopyHeroEquipmentsAndFoeType(curHeroData, aHero);

            UpdateSingleLabelFrom(aHero, aHero.Parameters.BattlePower(), 0, ParamType.BattlePower, false);

            // Starts at 1 because row 0 was just filled with battle power.
            for (int i = 1; i < ValueLabelList.Length; i++)
            {
                ParamType pType = BattleParamTypes[i - 1];

                if (pType == ParamType.BattlePower)
                {
                    NameLabelList[i].text = string.Empty;
                    ValueLabelList[i].text = string.Empty;
                    continue;
                }

                // A type that no case handles would show 0 as a whole number.
                float totalValue = 0f;
                bool isPercent = false;

                switch (pType)
                {
                    case ParamType.HeroBPHealthPoint:
                        totalValue = aHero.Parameters.MaxHP(false);
                        break;
                    case ParamType.HeroBPAttack:
                        // Attack follows the hero's own type, while the two defence rows always
                        // read archer and wizard defence, whatever the hero is.
                        totalValue = aHero.Parameters.Attack(false, aHero.HeroType);
                        break;
                    case ParamType.HeroBPArcherDef:
                        totalValue = aHero.Parameters.Defence(false, HeroType.Archer);
                        break;
                    case ParamType.HeroBPWizardDef:
                        totalValue = aHero.Parameters.Defence(false, HeroType.Wizard);
                        break;
                    case ParamType.HeroBPBlockRate:
                        // Ratio stats are scaled to percent here, e.g. a block ratio of 0.125
                        // becomes 12.5 and is shown as "12.5%".
                        totalValue = aHero.Parameters.Block(false) * 100f;
                        isPercent = true;
                        break;
                    case ParamType.HeroBPBlockReduce:
                        totalValue = aHero.Parameters.BlockReduceDamage(false) * 100f;
                        isPercent = true;
                        break;
                    case ParamType.HeroBPAccuracy:
                        totalValue = aHero.Parameters.Accuracy(false) * 100f;
                        isPercent = true;
                        break;
                    case ParamType.HeroBPCritical:
                        totalValue = aHero.Parameters.Critical(false) * 100f;
                        isPercent = true;
                        break;
                    case ParamType.HeroBPDodge:
                        totalValue = aHero.Parameters.Dodge(false) * 100f;
                        isPercent = true;
                        break;
                    case ParamType.HeroBPBombCriDamage:
                        totalValue = aHero.Parameters.CriticalDamage(false) * 100f;
                        isPercent = true;
                        break;
                    case ParamType.HeroBPManaGain:
                        // Reads the first active skill, so the hero needs at least one active
                        // skill.
                        totalValue = aHero.Parameters.ManaGain(false, aHero.HeroSkill.ActiveSkills[0]);
                        break;
                    case ParamType.HeroBPMana:
                        totalValue = aHero.Parameters.MaxMana(false);
                        break;
                    case ParamType.HeroExplorationPoint:
                        totalValue = aHero.Parameters.ExplorationPoint(false);
                        break;
                    case ParamType.HeroBlacksmithPoint:
                        totalValue = aHero.Parameters.BlacksmithPoint(false);
                        break;
                    case ParamType.HeroCookPoint:
                        totalValue = aHero.Parameters.CookPoint(false);
                        break;
                    case ParamType.HeroAlchemyPoint:
                        totalValue = aHero.Parameters.AlchemyPoint(false);
                        break;
                    case ParamType.HeroBuildPoint:
                        totalValue = aHero.Parameters.BuildPoint(false);
                        break;
                    case ParamType.UseSkill:
                        // Ends the whole update, leaving this row and every later row with their
                        // previous text.
                        return;
                    case ParamType.BattlePower:
                        throw new Exception("Invalid ParamType!");
                }

                UpdateSingleLabelFrom(aHero, totalValue, i, pType, isPercent);
            }
        }

        /// <summary>
        /// Writes one row: the localized stat name, then the value as a truncated integer or a
        /// percent string, then the optional colour wrap.
        /// </summary>
        private void UpdateSingleLabelFrom(HeroData heroData, float totalValue, int labelIndex, ParamType pType, bool isPercent)
        {
            UILabel nameLabelComponent = NameLabelList[labelIndex];
            UILabel valueLabelComponent = ValueLabelList[labelIndex];

            if (pType == ParamType.BattlePower)
            {
                nameLabelComponent.text = ConstString.UI_BattlePower;
                valueLabelComponent.text = ((int)totalValue).ToString();
                return;
            }

            // The attack row takes its name from the wizard or archer attack entry; every hero
            // type other than Wizard gets the archer name.
            if (pType == ParamType.HeroBPAttack)
            {
                if (heroData.HeroType == HeroType.Wizard)
                {
                    nameLabelComponent.text = GameInstance.Instance.StatNameSpec.FindByType(ParamType.HeroBPWizardAttack);
                }
                else
                {
                    nameLabelComponent.text = GameInstance.Instance.StatNameSpec.FindByType(ParamType.HeroBPArcherAttack);
                }
            }
            else
            {
                nameLabelComponent.text = GameInstance.Instance.StatNameSpec.FindByType(pType);
            }

            if (!isPercent)
            {
                // The cast truncates toward zero: 123.9 shows as "123".
                valueLabelComponent.text = ((int)totalValue).ToString();
            }

            if (isPercent)
            {
                // Precision shrinks as the number grows: 150.4 shows "150", 12.34 shows "12.3",
                // 7.256 shows "7.26", each followed by "%".
                if (totalValue >= 100f)
                {
                    valueLabelComponent.text = totalValue.ToString("000");
                }
                else if (totalValue >= 10f)
                {
                    valueLabelComponent.text = totalValue.ToString("00.0");
                }
                else
                {
                    valueLabelComponent.text = totalValue.ToString("0.00");
                }

                valueLabelComponent.text = valueLabelComponent.text + "%";
            }

            // Done last so the colour tag wraps the finished text, percent sign included.
            if (bbCode != null)
            {
                string before = valueLabelComponent.text;
                string after = string.Format("[{0}]{1}[-]", bbCode, before);

                valueLabelComponent.text = after;
            }
        }

        /// <summary>
        /// Row 0 (battle power) is left as it was.
        /// </summary>
        public void Clear()
        {
            for (int i = 1; i < ValueLabelList.Length; i++)
            {
                NameLabelList[i].text = string.Empty;
                ValueLabelList[i].text = string.Empty;
            }
        }
    }
}

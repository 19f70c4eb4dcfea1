/*
 * Holds one passive skill level: display ids, grade, level and icon, a flat set of stat bonuses,
 * work point and hero experience bonuses, and two target and parameter pairs. The class has no
 * logic and does not tie the single stat fields to the two parameter pairs.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class PassiveSkillSpec
    {
        public int                  ID;
        public string               UiNameId;
        public string               UiDescriptionId;
        public PassiveSkillGrade         Grade;
        public int                  Level;
        
        public string               SkillIcon;
        /// <summary>
        /// MaxMana, the five work point fields and FindCount are ints; the other bonuses are
        /// floats.
        /// </summary>
        public float                Attack;
        public float                M_Attack;
        public float                Defense;
        public float                M_Defense;
        public float                CriticalRatio;
        public float                CriticalDamageRatio;
        public float                CreateMana;
        public int                  MaxMana;
        public float                Accuracy;
        public float                EvadeChance;
        public float                MaxHP;
        public float                BlockChance;
        public float                DrainLife;
        public int                  ExplorationPoint;
        public int                  BlacksmithPoint;
        public int                  CookPoint;
        public int                  AlchemyPoint;
        public int                  BuildPoint;
        public float                HeroExp;
        public int                  FindCount;
        public float                Frequency;
        public PassiveSkillType     SkillType;
        /// <summary>
        /// FirstTarget goes with FirstParameter, and SecondTarget goes with SecondParameter.
        /// </summary>
        public SkillTargetType      FirstTarget;
        public ParamType            FirstParameter;
        public SkillTargetType      SecondTarget;
        public ParamType            SecondParameter;
    }
}

/*
 * Holds one hero's static data: identity and class, grade and level caps, actor and tactic names,
 * stat ranges, drop and gacha links, skills, inn visit rules, and work points with caps for
 * exploration, blacksmith, cooking, alchemy and building. Skills appear twice, as ten numbered
 * name fields and as the SkillSpecNames and PassiveSkillIDs lists, which start empty rather than
 * null. The class has no methods. DebuggerDisplay makes a debugger show each instance by its
 * UniqueName.
 */
using System.Diagnostics;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec
{
    [DebuggerDisplay("HeroSpec({UniqueName})")]
    public class HeroSpec
    {
        public int                  LevelMod;

        public string               UniqueName;
        /// <summary>
        /// Starts as Invalid, so a row whose class is never set can be told apart from a real
        /// class.
        /// </summary>
        public ClassType            HeroClassType = ClassType.Invalid;

        public int                  EvolutionLevel;
        public int                  MaxLevel;

        public bool                 IsCollectable;

        public HeroGrade            Grade;
        public bool                 GivenAtInitialization;

        public int                  HeroGachaID;
        public int                  EventGachaID;

        public string               ActorName;
        public ActorType            ActorType;

        public string               UiNameId;
        public string               UiDescriptionId;

        public ActorFoeType         BaseFoeType;        
        public ActorAttackType      AttackType;

        public string               RelicActorName1;
        public string               RelicActorName2;        

        public string               FaceIconName;        
        public string               NPCTacticsName;        
        public string               NPCTacticsOnInit;        
        public string               StandbyTacticsName;        
        public string               BattleTacticsName;        
        public bool                 InitialHitBoxOn;        

        /// <summary>
        /// IsBoss and IsCollectable are separate flags, so one row can set either, both or neither.
        /// </summary>
        public bool                 IsBoss;


        /// <summary>
        /// Each stat with a Min and Max pair is a range; this class does not check that Min is at
        /// most Max.
        /// </summary>
        public float                PhysicalAtkMin;
        public float                PhysicalAtkMax;
        public float                MagicalAtkMin;
        public float                MagicalAtkMax;

        public float                HPMin;
        public float                HPMax;

        public float                HitChance;
        public float                DodgeChance;

        public float                PhysicalDefMin;
        public float                PhysicalDefMax;

        public float                MagicalDefMin;
        public float                MagicalDefMax;

        public float                ManaMax;
        public float                ManaGain;

        public float                CriticalChance;
        public float                CriticalDmgBonus;

        public float                BlockChance;
        public float                BlockDmgReduction;

        public float                DeBufDamageRatio;

        //내정보 드롭확률
        public int                  RewardProb;
        
        public int                  DropSetId;
        public bool                 HasItem;

        /// <summary>
        /// PassiveSkill1 and PassiveSkill2 are single ids next to the PassiveSkillIDs list; nothing
        /// here keeps them in step.
        /// </summary>
        public int                  PassiveSkill1;
        public int                  PassiveSkill2;

        /// <summary>
        /// Both lists are created with the spec, so code can add to them or iterate them without a
        /// null check.
        /// </summary>
        public List<string>         SkillSpecNames          = new List<string>();
        public List<int>            PassiveSkillIDs         = new List<int>();

        /// <summary>
        /// Ten fixed slots, the same count as SkillSpec.MaxSkillCount.
        /// </summary>
        public string               Skill1;
        public string               Skill2;
        public string               Skill3;
        public string               Skill4;
        public string               Skill5;
        public string               Skill6;
        public string               Skill7;
        public string               Skill8;
        public string               Skill9;
        public string               Skill10;

        public int                  GachaFrequency;
        public int                  SetID;

        //영웅 성격 문자열
        public string               Personality;
        //영웅 객실 Level 행동조건
        public int                  VisitRuleInnLevel;
        //영웅 객실 시설 행동조건
        public int                  VisitRuleInnFunction;
        //영웅 객실 방문 조건으로 필요한 영웅 유니크이름
        public string               VisitRuleOwnHero;
    
        //for Focustone
        public int                  EventCoolTime;
        public int                  EventSpeechOccur;

        public GenderType           GenderType;

        public int                  HeroLineUp;

        /// <summary>
        /// Each Point field pairs with the Max field after it; nothing here keeps Point within Max.
        /// </summary>
        public int                  ExplorationPoint;
        public int                  ExplorationMax;

        public int                  BlacksmithPoint;
        public int                  BlacksmithMax;

        public int                  CookPoint;
        public int                  CookMax;

        public int                  AlchemyPoint;
        public int                  AlchemyMax;

        public int                  BuildPoint;
        public int                  BuildMax;

        public HeroMasteryType      HeroMasteryType;
    }
}

using System.Collections.Generic;

using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Buff
{
    //---------------------------------------------
    // 버프 스펙
    //---------------------------------------------
    public class BuffSpec
    {
        /// <summary>
        /// Public fields with no validation; a zero Duration, Cycle or MaxStack is stored as given,
        /// and strings stay null until set.
        /// </summary>
        public string UniqueName;               // 고유 이름
        public BuffType BuffType;               // 버프 타입
        public float Duration;                  // 지속 시간
        public int MaxStack;                    // 중첩

        public string NextBuff;                 // 다음에 쓰일 이름 - 시간이 지나면 쓰게됨. (숲 모양 깔리는 마법장판이 그 상태)
        /// <summary>
        /// Null until resolved from NextBuff; the constructor does not set it, so read it only
        /// after loading.
        /// </summary>
        public BuffSpec NextBuffSpec;           // 다음에 쓰일 명세 - Load에서 셋팅

        public string RelayBuff;                // 지속동안 Cycle에서 시전 해야할 버프 이름
        /// <summary>
        /// Likewise null until resolved from RelayBuff.
        /// </summary>
        public BuffSpec RelayBuffSpec;          // 지속동안 Cycle에서 시전 해야할 버프 명세 - Load에서 셋팅

        public string EffectName;               // 발동시 이펙트 
        public BuffEffectLocationType EffectLocationType;   // 이펙트 위치
        public string LastEffectName;           // 지속 이펙트 (시전시 파티클)

        public string IconName;                 // 버프 아이콘 이름
        public string HeadEventName;            // 몬스터 Head 이벤트. 버프 시전되면 몬스터가 하는 행동.

        public bool IsRemove;                   // 버프 지속 중 밀어낼지

        public float DamageValue;               // 매 Cycle마다 줄 대미지
        public float MagicalDamageValue;        // 매 Cycle마다 줄 마법 대미지
        public float DamageSelf;                // 사용자 대미지
        public float LastDamageValue;           // 지속이 끝나고, 폭발 등에 시전할 대미지
        public float Heal;                      // 힐(구조에서만 &= 0 로 쓰고 있다.)
        public float Drain;                     // 생명 흡수
        public float CutHP;                     // 체력을 비율만큼 깍는다.
        public float Critical;                  // 지속시간동안 발동
        public float CriticalDmgRatio;          // 해당 버프의 크리티컬 발동 확률
        // 애니메이션 스피드
        public float AnimationSpeed;	        // 애니메이션 속도 증가.

        public float Attack;	                // 공격력 증가

        public float Defence;	                // 방어력 증가

        public float MagicalAttack;	            // 마법 공격력 증가

        public float MagicalDefence;	        // 마법 방어력 증가

        public float Dodge;		                // 회피율 증가

        public float Hit;		                // 명중률 증가

        public float BlockChance;               // 버프 시전 동안 행위 차단 확률.

        public float ReduceDamage;              // 데미지 감소

        public float ReflectDamage;             // 반사시킬 대미지 

        public float ManaGain;	                // 적을 공격할 시 회복되는 마나 % 입니다.

        public float KnockBack;                 // 무적 수치

        public float Cycle;                     // 진행 주기 (2초 마다 타격 Y, 힐 N)

        /// <summary>
        /// Never null once constructed; a ParamType appears at most once, and Dictionary.Add with
        /// an existing key throws.
        /// </summary>
        public Dictionary<ParamType, float> AddBuffs;   // 합연산 함수 (ParamType:BuffParamType)
        public Dictionary<ParamType, float> MulBuffs;   // 곱연산 함수 (ParamType:BuffParamType)

        public float Shield;                    // 보호막

        // Debuff 전용
        public float MainValue;                 // 불리한 상태 이상 전용 변수. 독 조각 개수, 저주 대미지, 그림자 타락율 등.

        //--------------------------------------
        // 면역 시스템 
        //--------------------------------------
        public ImmuneType ImmuneType;           // 면역 타입 설정
        public UnusualCondition ConditionType;  // 이상 상태 유형: Curse,Poison,Bleeding,ShadowCorruption,DreamOfEverlasting

        /// <summary>
        /// Static and writable, so a change applies to every BuffSpec at once, and any code can
        /// overwrite the value at run time.
        /// </summary>
        public static int buffMax = 3;
        public static int debuffMax = 1;

        /// <summary>
        /// Creates the two dictionaries empty; every other field keeps its default.
        /// </summary>
        public BuffSpec()
        {
            AddBuffs = new Dictionary<ParamType, float>();
            MulBuffs = new Dictionary<ParamType, float>();
        }
    }
}

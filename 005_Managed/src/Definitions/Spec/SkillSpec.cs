using System;
using Inn.Network.API.Definitions.Buff;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class SkillSpec
    {
        /// <summary>
        /// Matches the ten Skill1 to Skill10 fields of HeroSpec.
        /// </summary>
        public const int MaxSkillCount = 10;

        public string                       SkillName;
        public string                       UiNameId;
        public string                       UiDescriptionId;
        public int                          Level;
        public SkillType                    Type;
        /// <summary>
        /// ManaCost is int, while SkillManaGain is float.
        /// </summary>
        public int                          ManaCost;                   // 마나 소모량
        public float                        SkillManaGain;              // 마나 회득량
        public string                       SkillAnimName;              // 애니메이션 이름
        public string                       UiIconName;
        public float                        SkillDamageValue;           // 스킬 데미지
        public int                          HitCount;                   // 타격 횟수
        /// <summary>
        /// A name goes with a spec object. TargetBuffSpec starts null, and so do CarpetEffectSpec
        /// and CancelBuff.
        /// </summary>
        public string                       TargetBuffName;             // 버프 스펙 이름
        public BuffSpec                     TargetBuffSpec;             // 버프 스펙
        public float                        TargetBuffChance;           // 버프 걸릴 확률            
        public float                        AggroDuration;              // (Legacy.) 대상 어그로 지속 시간            
        /// <summary>
        /// Per-skill values. PassiveSkillSpec has fields of the same names.
        /// </summary>
        public float                        CriticalRatio;              // 스킬별 치명타 확률 
        public float                        CriticalDamageRatio;        // 스킬별 치명타 데미지 배율
        public float                        AttackReadyInS;             // 선딜
        public SuperArmorType               SuperArmorType;             // 슈퍼아머 타입
        public SkillTargetType              SkillTarget;                // 타격 대상
        public float                        SkillDistance;              // 타격 거리 (스킬 파일)
        public SkillRangeType               SkillRangeType;             // 타격 범위 타입
        public SkillRangeTarget             SkillRangeTarget;           // 범위 대상
        public float                        SkillRangeDistance;         // 스킬 범위 거리
        public float                        SkillRangeRadius;           // 타격 반경
        public float                        SkillRangeDegree;           // 타격 각도
        /// <summary>
        /// X and Y size the square range, as the existing comment says.
        /// </summary>
        public float                        SkillRangeX;                // 사각 범위 X
        public float                        SkillRangeY;                // 사각 범위 Y
        public float                        CoolTime;                   // 스킬 쿨다운
        public float                        KnockBackPoint;             // 넉백 포인트
        public float                        AggroPoint;                 // 어그로
        public SkillHandler                 SkillHandler;               // 핸들러 타입 (애니메이션과 다른 추가 효과)
        /// <summary>
        /// The effect name goes with the CarpetEffectSpec object on the next field.
        /// </summary>
        public string                       CarpetEffect;               // 양탄자 이펙트 이름
        public CarpetEffectSpec             CarpetEffectSpec;           // 양탄자 이펙트 스펙        
        public string                       ProjectileEffect;           // 투사체 스킬 날아갈 때 이펙트        
        public string                       CastingEffect;              // 캐스팅 이펙트        
        public float                        CastingEffectDistance;      // 캐스팅 이펙트 생성 거리        
        public float                        CastingEffectTime;          // 캐스팅 이펙트 시간        
        public string                       EffectHit;                  // 스킬 타격 이펙트            
        public EffectHitStartType           EffectHitStartType;         // 스킬 타격 이펙트 생성 타입            
        public SkillHitEffectType           EffectHitType;              // 스킬 타격 이펙트 생성 위치            
        public float                        CameraShakeDuration;        // 카메라 흔듦 지속 시간
        public float                        CameraShakeStrength;        // 카메라 흔들림 세기(강도)
        public string                       SoundSkillCasting;
        public string                       SoundSkillMain;       
        public string                       SoundHit;     
        public string                       SoundCriticalHit;     
        /// <summary>
        /// Read together with PickingCountToCancel, PickingWaitDuration and CancelBuffName.
        /// </summary>
        public bool                         UsePickingCancel;
        public string                       CancelBuffName;
        public BuffSpec                     CancelBuff;
        public int                          PickingCountToCancel;
        public float                        PickingWaitDuration;
        public string                       PickingNotiMaterial;
    }
}

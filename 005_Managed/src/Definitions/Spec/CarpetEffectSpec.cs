using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// Carpet effect parameters. SkillSpec keeps the effect name in CarpetEffect and an instance of
    /// this class in CarpetEffectSpec.
    /// </summary>
    public class CarpetEffectSpec
    {
        public string UniqueName;

        public float DamageValue;                   // 양탄자 효과 데미지
        
        public float EffectCreationDelay;           // 양탄자 스킬 사용 후 이펙트 생성까지의 대기 시간
        public float Duration;                      // 양탄자 지속 시간
        public float FirstHitTime;                  // 양탄자 시전 후 처음 타격까지의 시간
        public int HitCount;                        // 양탄자 효과가 적용될 대상 타격 횟수

        public float CameraShakeDuration;           // 카메라 흔듦 지속 시간
        public float CameraShakeStrength;           // 카메라 흔들림 세기(강도)

        public string EffectName;                   // 양탄자 효과 이름
        public float OffSetY;                       // 생성 높이
    }
}

using gartaVel.Engine.Gacha;

namespace Inn.Network.API.Definitions.Spec
{
    public class ExplorationSpec
    {
        public int UniqueIndex;					// 탐험 인덱스
        public string UiNameId;					// Ui 텍스트
        public string UiSubNameId;				// 서브 Ui 텍스트
        public string EnterWindowBackgroundImage;		// 탐험 입장창 배경 이미지

        /// <summary>
        /// Minutes, while bedroom and wave times use seconds; convert before mixing them.
        /// </summary>
        public int RunningTimeMin;				// 탐험 소요시간(분단위)
        public int GoldCost;					// 탐험 시도 소모 골드량

        public int PlayerExp;					// 탐험 보상 - 유저 경험치
        public int HeroExp;						// 탐험 보상 - 영웅 경험치
        public int DropSetID;					// 탐험 보상 - 유적 보유 가능 오브젝트
        public int EventDropSetID;              // 이벤트 드랍테이블 ID
        public int TargetGuerrillaEventId;		// 탐험 이벤트 비출현 스테이지 ID

        public int ExplorationPoint;            // 탐험 소모 의뢰 포인트
        public int RewardExplorationPoint;      // 탐험 보상 의뢰 포인트

        /// <summary>
        /// A float whose scale, fraction or percent, is not fixed here.
        /// </summary>
        public float FindGuerrillaProbability;	// 비출현 스테이지 획득 확률
    }
}

using gartaVel.Engine.Gacha;

namespace Inn.Network.API.Definitions.Spec
{
    public class ExplorationEventFindGuerrillaSpec
    {
        public int DungeonEventId;				        // 탐험 이벤트 ID
        public string GuerrillaStageUniqueName;			// 비출현 Character.XML 명세 파일 내 Actor Name
        /// <summary>
        /// Integer weight; no required total is checked here.
        /// </summary>
        public int Frequency;					        // 이벤트 가중치
    }
}

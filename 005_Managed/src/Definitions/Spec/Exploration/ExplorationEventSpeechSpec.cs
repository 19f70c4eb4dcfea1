using gartaVel.Engine.Gacha;

namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// Holds a single string key and nothing else.
    /// </summary>
    public class ExplorationEventSpeechSpec
    {
        public string SpeechId;					// 대사 ID : 결과창 리턴에 필요
    }
}

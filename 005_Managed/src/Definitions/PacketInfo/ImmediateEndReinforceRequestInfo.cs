namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : ImmediateEndReinforceRequestInfo
    /// Direction : Client to Server
    /// Note : 전투지강화 즉시 완료 요청
    /// </summary>
    public class ImmediateEndReinforceRequestInfo
    {
        /// <summary>
        /// LevelID matches FloorReinforceStatusInfo.LevelID; Gem is the gem cost the client states.
        /// </summary>
        private long levelID;
        private int gem;

        public long LevelID { get => levelID; set => levelID = value; }
        public int Gem { get => gem; set => gem = value; }
    }
}

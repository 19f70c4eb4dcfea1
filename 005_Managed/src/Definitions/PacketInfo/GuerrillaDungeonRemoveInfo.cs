namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : GuerrillaDungeonRemove
    /// Direction : Server to Client
    /// </summary>
    public class GuerrillaDungeonRemoveInfo
    {
        /// <summary>
        /// Same stage spec string as in GuerrillaDungeonAddInfo.
        /// </summary>
        public string TargetStageSpec;
    }
}

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : EarnMaintenanceExpenseRequest
    /// Direction : Client to Server
    /// Note : 운영필 획득 요청
    /// </summary>
    public class EarnMaintenanceExpenseRequestInfo
    {
        /// <summary>
        /// The reply is EarnedMaintenanceExpenseInfo, carrying the gold amount and a new gain time.
        /// </summary>
        public long TargetLevelId;
    }
}

/*
 * Floor reinforcement requests for the inn: begin, finish at once, cancel and boost.
 * BeginFloorReinforce forwards a caller-built request and returns a FloorReinforceStatusInfo. The
 * other three build their bodies from a level ID, and only the immediate-end and cancel calls
 * accept failover handlers.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class InnCustomize
    {
        #region field references
        RawClientRequestHelper client;
        #endregion field references

        #region initialization
        public InnCustomize(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }
        #endregion initialization

        #region actions
        public void BeginFloorReinforce(ReinforceInnLevelRequestInfo request, CallbackDelegate<FloorReinforceStatusInfo> callback)
        {
            this.client.RequestWithLoading("/inncustomize/beginfloorreinforce", request, callback);
        }

        public void ImmediateEndFloorReinforce(long levelID, int useGem, CallbackDelegate callback, FailoverDelegate failover)
        {
            // The level ID and the gem amount travel together in an
            // ImmediateEndReinforceRequestInfo.
            this.client.RequestWithLoading("/inncustomize/immediateendfloorreinforce", new ImmediateEndReinforceRequestInfo()
                {
                    LevelID = levelID,
                    Gem = useGem,
                }, callback, failover);
        }

        public void CancelFloorReinforce(long levelID, CallbackDelegate callback, FailoverDelegate failover)
        {
            // Here the bare level ID is the whole body, unlike the wrapped bodies of the calls on
            // either side.
            this.client.RequestWithLoading("/inncustomize/cancelfloorreinforce", levelID, callback, failover);
        }

        public void BoostFloorReinforce(long levelID , CallbackDelegate callback)
        {
            // The same level ID is sent under the field name LevelInstanceID, and the callback
            // carries no result.
            this.client.RequestWithLoading("/inncustomize/boost", new BoostFloorReinforceRequestInfo()
                {
                    LevelInstanceID = levelID,
                }, callback);
        }
        #endregion actions
    } // class InnCustomize
} // namespace Inn.Client.Network.Services

/*
 * Client calls for guerrilla dungeons: enter, return, add a stage, list and rebirth. Each forwards
 * a caller-built info object, or no body at all, to its endpoint. Only Enter accepts a failover
 * handler.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class GuerrillaDungeon
    {
        RawClientRequestHelper client;

        public GuerrillaDungeon(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void Enter(GuerrillaDungeonEnterInfo requestInfo, CallbackDelegate<GuerrillaDungeonEnterPermitInfo> callback, FailoverDelegate failover)
        {
            // Enter and Return each hand back a permit info object for the move.
            this.client.RequestWithLoading("/guerrilladungeon/enter", requestInfo, callback, failover);
        }

        public void Return(GuerrillaDungeonReturnInfo requestInfo, CallbackDelegate<GuerrillaDungeonReturnPermitInfo> callback)
        {
            this.client.RequestWithLoading("/guerrilladungeon/return", requestInfo, callback);
        }

        public void Add(GuerrillaDungeonAddInfo requestInfo, CallbackDelegate callback)
        {
            // Add and Retrieve go through Request, while the other three methods use
            // RequestWithLoading.
            this.client.Request("/guerrilladungeon/addstage", requestInfo, callback);
        }

        public void Retrieve(CallbackDelegate<GuerrillaDungeonListInfo> callback)
        {
            // Path-only overload, so no body is sent and the list arrives as a
            // GuerrillaDungeonListInfo.
            this.client.Request("/guerrilladungeon/retrieve", callback);
        }

        public void Rebirth(GuerrillaDungeonRebirthInfo requestInfo, CallbackDelegate callback)
        {
            this.client.RequestWithLoading("/guerrilladungeon/rebirth", requestInfo, callback);
        }
    }
}

/*
 * Friend-list operations sent through the helper taken from the RawClient. Friend requests,
 * friendship points and deletions take failover handlers and send bare IDs or ID arrays as the
 * body. The three lookups send no body and deliver FriendSystemData or arrays of
 * AccountEnquiryResult.
 */
using Inn.Network.API.Definitions.Protocol;
using Inn.Network.API.Definitions.ResultInfo;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class Friend
    { 
        RawClient rawClient;
        RawClientRequestHelper client;

        public Friend(RawClient rawClient)
        {
            this.rawClient = rawClient;
            this.client = rawClient.RequestHelper;
        }

        public void SendFriendRequest(long targetUserID, CallbackDelegate callback, FailoverDelegate failover)
        { 
            // A single target ID is the whole body, and the callback carries no result value.
            this.client.RequestWithLoading("/friend/sendfriendrequest", targetUserID, callback, failover);
        }     

        public void SendFriendShipPoint(long[] targetUserID, CallbackDelegate callback, FailoverDelegate failover)
        {
            // The whole long array is the body, so points reach several users in one request.
            this.client.RequestWithLoading("/friend/sendfriendshippoint", targetUserID, callback, failover);
        }

        public void GetFriendSystemData(CallbackDelegate<FriendSystemData> callback)
        {
            this.client.RequestWithLoading("/friend/getfriendsystemdata", callback);
        }
        
        public void EnquiryAllFriend(CallbackDelegate<AccountEnquiryResult[]> callback)
        {
            this.client.RequestWithLoading("/friend/enquiryallfriend", callback);
        }

        /// <summary>
        /// Returns the same AccountEnquiryResult array shape as EnquiryAllFriend, but from a
        /// different endpoint.
        /// </summary>
        public void GetRecommendFriendList(CallbackDelegate<AccountEnquiryResult[]> callback)
        {
            this.client.RequestWithLoading("/friend/getrecommendfriendlist", callback);
        }

        public void DeleteFriend(long[] deleteTargetIDList, CallbackDelegate callback, FailoverDelegate failover)
        {
            // Takes an ID array like SendFriendShipPoint, so several friends are removed in one
            // request.
            client.RequestWithLoading("/friend/deletefriend", deleteTargetIDList, callback, failover);
        }
    } // class Friend
} // namespace Inn.Client.Network.Services

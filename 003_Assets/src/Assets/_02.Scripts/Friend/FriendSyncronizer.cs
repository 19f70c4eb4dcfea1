/*
 * Holds the player's cached friend state, FriendSystemData and FriendList, and refreshes both from
 * the server. Construction starts a sync at once, so both properties stay null until the first
 * pair of requests has answered.
 */
using Inn.Network.API.Definitions.PacketInfo;
using System;
using UnityEngine;

namespace Assets._02.Scripts.Friend
{
    public class FriendSyncronizer
    {
        public FriendSyncronizer()
        {
            Initialize();
        }

        public FriendSystemData FriendSystemData { get; private set; }
        /// <summary>
        /// 친구 정보
        /// </summary>
        public AccountEnquiryResult[] FriendList { get; private set; }

        /// <summary>
        /// 친구 정보, 친구 요청 가능 인원 동기화.
        /// </summary>
        public void Initialize()
        {
            SyncToServer( ( ) =>
            {
            } );
        }

        /// <summary>
        /// 서버와 동기화 요청.
        /// 1. FriendSystemData
        /// 2. FriendList
        /// </summary>
        public void SyncToServer( Action callback )
        {
            // The two requests run one after the other. Both properties are assigned together,
            // only after the friend list arrives, so they always come from the same sync.
            GameInstance.Instance.Network.Friend.GetFriendSystemData( ( friendSystemData ) =>
            {
                GameInstance.Instance.Network.Friend.EnquiryAllFriend( ( enquiryResult ) =>
                {
                    FriendSystemData = friendSystemData;
                    FriendList = enquiryResult;

                    if ( callback != null )
                    {
                        callback.Invoke( );
                    }
                } );
            } );
        }
    }
}

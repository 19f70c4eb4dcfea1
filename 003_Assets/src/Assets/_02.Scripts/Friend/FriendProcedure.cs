/*
 * Static entry points for friend actions: searching a user by name, sending a friend request,
 * deleting a friend, and sending friendship points. Each action first checks local conditions and
 * often asks for confirmation, then calls the network friend or account client. On success it
 * re-syncs the player's FriendSyncronizer before showing a notification and running the caller's
 * callback, so callers see a refreshed FriendList and FriendSystemData. Failure handlers turn
 * server failure types into notifications and return FailoverActions.Called. The friend-count
 * checks and the sent-point test read the synchronizer's cached data, so they are only as current
 * as its last completed sync.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.InnWeb;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System;
using System.Linq;

namespace Assets._02.Scripts.Friend
{
    public class FriendProcedure
    {
        /// <summary>
        /// 유저 이름을 입력하여 해당 유저를 검색한다.
        /// </summary>
        /// <param name="userName"></param>
        public static void FindFriend( string userName, Action<AccountEnquiryResult> callback )
        {
            // A null or empty name, or the player's own name, is rejected locally with a
            // notification; no request is made and the callback is not run.
            if ( string.IsNullOrEmpty( userName ) )
            {
                UiWinSimpleNotification.CreateA1( ConstString.UI_PleaseInputName );
                return;
            }

            PlayerData playerData = GameInstance.Instance.PlayerData;
            if ( playerData.AccountData.UserName == userName )
            {
                UiWinSimpleNotification.CreateA1( ConstString.UI_CannotTryFindSelf );
                return;
            }

            // On success the enquiry result goes straight to the callback; on any failure only a
            // not-found notification is shown and the callback is skipped.
            GameInstance.Instance.Network.Account.EnquiryAccount( userName, ( accountInfo ) =>
            {
                callback( accountInfo );
            },
            ( failureType ) =>
            {
                UiWinSimpleNotification.CreateA1( ConstString.UI_CannotFindUser );
                return FailoverActions.Called;

            } );
        }

        public static void SendFriendRequest( AccountEnquiryResult userInfo, Action callback )
        {
            // The cap comes from the lobby spec for the player's current account level. For
            // example, with 20 cached friends and an AddFriendsLimit of 20, the request is refused
            // before any dialog appears.
            int friendCount = GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.FriendList.Count();
            int friendLimit = GameInstance.Instance.LobbySpecManager.GetSpecOfLevel
            (
                GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.AccountLevel).Level
            ).AddFriendsLimit;

            if ( friendCount >= friendLimit )
            {
                UiWinSimpleNotification.CreateA1( ConstString.UI_Friend_CannotAcceptMore );
                return;
            }

            // Nothing is sent until the player confirms the dialog created below.
            UiWinSimpleConfirm.CallbackDelegate confirm = ( ) =>
            {
                GameInstance.Instance.Network.Friend.SendFriendRequest
                (
                    userInfo.UserID,
                    ( ) =>
                    {
                        // Friend data is re-synced before the notification and callback, so the
                        // callback sees the server state after the request.
                        GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.SyncToServer( ( ) =>
                        {
                            UiWinSimpleNotification.CreateA1( ConstString.UI_Friend_SendRequestDone );
                            if ( callback != null )
                            {
                                callback( );
                            }
                        } );
                    },
                    ( failureType ) =>
                    {
                        // Known failure types get their own message, and ShortageMailBox is shown
                        // with the already-sent text. Any other type gets the generic
                        // server-failure text.
                        if ( failureType == ServerFailureType.FriendRequestCandidateOverflow )
                        {
                            UiWinSimpleNotification.CreateA1( ConstString.UI_MaxFriendRequestCandidateOverFlow );
                        }
                        else if ( failureType == ServerFailureType.AlreadyBeingFriend )
                        {
                            UiWinSimpleNotification.CreateA1( ConstString.UI_AlreadyFriend );
                        }
                        else if ( failureType == ServerFailureType.ShortageMailBox )
                        {
                            UiWinSimpleNotification.CreateA1( ConstString.UI_AlreadySendFriendRequest );
                        }
                        else
                        {
                            UiWinSimpleNotification.CreateA1( ConstString.ServerResponseFailed );
                        }
                        return FailoverActions.Called;
                    }
                );
            };

            // {userName} in the prompt is replaced with the target's name before display.
            UiWinSimpleConfirm.CreateB1
            (
                ConstString.UI_AreYouReallyFriendRequest.Replace( "{userName}", userInfo.UserName ),
                confirm
            );
        }

        public static void SendFriendShipPoint( long[] targetUserIDList, Action callback )
        {
            // An empty array sends nothing and shows a no-target notification instead.
            if ( targetUserIDList.Length > 0 )
            {
                GameInstance.Instance.Network.Friend.SendFriendShipPoint
                (
                    targetUserIDList,
                    ( ) =>
                    {
                        GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.SyncToServer( ( ) =>
                        {
                            // The popup amounts are the target count times 10 and times 5, so 3
                            // targets shows 30 and 15. Both are computed locally, not read from
                            // the server reply.
                            UIWinAmountOfFriendshipPoints.Create
                            (
                                targetUserIDList.Length * 10,
                                targetUserIDList.Length * 5
                            );

                            if ( callback != null )
                            {
                                callback( );
                            }
                        } );
                    },
                    ( failOver ) =>
                    {
                        UiWinSimpleNotification.CreateA1( ConstString.UI_FailureText );
                        // Even on failure the data is re-synced, with an empty callback, so the
                        // send history used by IsFriendShipPointSended matches the server; the
                        // caller's callback is not run.
                        GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.SyncToServer( ( ) =>
                        {
                        } );
                        return FailoverActions.Called;
                    }
                );
            }
            else
            {
                UiWinSimpleNotification.CreateA1( ConstString.UI_NoTargetSendFriendShipPoint );
            }
        }

        public static void SendFriendShipPointToAllFriends( Action callback )
        {
            // Friends whose point is still on cooldown are filtered out. If every friend is
            // filtered, the empty array makes SendFriendShipPoint show its no-target message.
            long[] userIDs =
            (
                from r in GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.FriendList
                select
                    r.UserID
            )
            .Where( r => !IsFriendShipPointSended( r ) ).ToArray( );
            SendFriendShipPoint
            (
                userIDs,
                callback
            );
        }

        public static bool IsFriendShipPointSended( long userID )
        {
            FriendSystemData friendSystemData = GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.FriendSystemData;
            // A user counts as already sent to while any history entry for that user has a
            // NextRequestableTime later than TimeManager.Now. Once that time passes, the point can
            // be sent again.
            bool hasBeenSentFriendShipPoint =
            friendSystemData.RecentlyFriendShipPointSendHistory.Any( r => r.UserID == userID && r.NextRequestableTime > TimeManager.Now( ) );
            return hasBeenSentFriendShipPoint;
        }

        public static void DeleteFriend( AccountEnquiryResult deleteTargetInfo, Action callback )
        {
            // The delete request is made only after confirmation, and both success and failure
            // re-sync before showing their message.
            UiWinSimpleConfirm.CallbackDelegate confirm = ( ) =>
            {
                GameInstance.Instance.Network.Friend.DeleteFriend
                (
                    new long[] { deleteTargetInfo.UserID },
                    ( ) =>
                    {
                        GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.SyncToServer( ( ) =>
                        {
                            UiWinSimpleNotification.CreateA1( ConstString.UI_Friend_DeleteDone, ( ) =>
                            {
                                // The caller's callback is handed to the deletion notification
                                // rather than run directly after the sync.
                                callback( );
                            } );

                        } );
                    },
                    ( failureType ) =>
                    {
                        // The sync runs before the failure message so local data reflects what the
                        // server kept; hitting the daily delete limit has its own text.
                        GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.SyncToServer( ( ) =>
                         {
                             if ( failureType == ServerFailureType.DailyFriendDeleteLimitOverflow )
                             {
                                 UiWinSimpleNotification.CreateA1( ConstString.UI_OverflowFriendDeleteLimit );
                             }
                             else
                             {
                                 UiWinSimpleNotification.CreateA1( ConstString.UI_FailureText );
                             }
                         } );
                        return FailoverActions.Called;
                    }
                );
            };

            UiWinSimpleConfirm.CreateB1
            (
                string.Format( ConstString.UI_AreYouDeleteFriend_Modified.Replace( "{userName}", deleteTargetInfo.UserName ), 10 ),
                confirm
            );
        }
    }
}

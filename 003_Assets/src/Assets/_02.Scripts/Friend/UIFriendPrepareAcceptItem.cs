/*
 * Shows one pending friend-request mail in a list and lets the player accept or decline it. When
 * the row gets its mail data, it hides its contents, asks the server for the sender's account, and
 * then fills in the mascot, level, name and time since last login. Accepting first checks the
 * local friend count against the limit for the player's account level, then runs the mail's
 * action, syncs friends and refreshes the mailbox before notifying. Declining asks for
 * confirmation, deletes the mail and follows the same sync-then-refresh order. When the sender
 * cannot be found, every mail from that sender name is deleted.
 */
using Assets._02.Scripts.Network;
using Inn.Client.Network.Definitions;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.Friend
{
    public class UIFriendPrepareAcceptItem : BaseListItem
    {
        public UITexture Mascot;
        public UILabel UserNameLabel;
        public UILabel AccountLevelLabel;
        public UILabel LastConnectionTime;
        public UILabel AcceptButtonLabel;
        public UILabel DeclineButtonLabel;
        public GameObject Contents;

        /// <summary>
        /// Set in OnSetItemData; all handlers read its ID or SenderName, so they assume data has
        /// been assigned first.
        /// </summary>
        MailInfoViewOnly connectedData;

        /// <summary>
        /// Each event is raised only after the mailbox refresh has finished, so listeners see the
        /// updated mail list.
        /// </summary>
        public event Action OnFriendAccepted;
        public event Action OnFriendDeclined;
        public event Action OnInvalidUserFound;

        public void OnClickAcceptButton( )
        {
            int friendCount = GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.FriendList.Count();
            int friendLimit = GameInstance.Instance.LobbySpecManager.GetSpecOfLevel
            (
                GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.AccountLevel).Level
            ).AddFriendsLimit;

            // For example, with 20 friends and an AddFriendsLimit of 20, this stops here with a
            // notice and sends no request. The server can still report FriendOverflow below if its
            // count differs.
            if ( friendCount >= friendLimit )
            {
                UiWinSimpleNotification.CreateA1( ConstString.UI_Friend_CannotAcceptMore );
                return;
            }


            // Each step starts in the previous step's callback, so the order holds: run the mail
            // action, sync the friend list, refresh the mailbox, then OnAcceptDone.
            GameInstance.Instance.Network.MailBox.RunAction( new long[] { connectedData.ID },
                ( ret ) =>
                {
                    GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.SyncToServer( ( ) =>
                    {
                        GameInstance.Instance.PlayerData.MailBox.UpdateNow(
                            ( ) =>
                            {
                                OnAcceptDone();
                            }
                        );
                    } );
                },
                failureType =>
                {
                    // Returning Called marks the failure as handled here; Process hands any other
                    // failure type to the default handling.
                    switch ( failureType )
                    {
                        case ServerFailureType.FriendOverflow:
                            UiWinSimpleNotification.CreateA1( ConstString.UI_FriendCountMaxCount );
                            return FailoverActions.Called;

                        case ServerFailureType.FindingUserFailed:
                        case ServerFailureType.NotExistAccountMail:
                            UiWinSimpleNotification.CreateA1( ConstString.UI_CannotFindUser, ( ) =>
                                {
                                    // Matching by sender name rather than by this mail's ID
                                    // removes every request from the missing user at once.
                                    var mailInfoList = GameInstance.Instance.PlayerData.MailBox.MailList.FindAll( x => x.SenderName == connectedData.SenderName );
                                    var mailIDList = mailInfoList.Select(x => x.ID).ToArray();

                                    GameInstance.Instance.Network.MailBox.Delete
                                    (
                                        mailIDList,
                                        ( ) =>
                                        {
                                            // The empty callback means nothing on this row is
                                            // updated after the refresh.
                                            GameInstance.Instance.PlayerData.MailBox.UpdateNow(
                                            ( ) =>
                                            {
                                            } );
                                        }
                                    );
                                }
                            );
                            return FailoverActions.Called;

                        default:
                            return FailoverActions.Process;
                    }
                }
            );
        }

        private void OnAcceptDone( )
        {
            // The event is raised from the notification's callback rather than straight after the
            // refresh.
            UiWinSimpleNotification.CreateA1( ConstString.UI_Friend_AcceptDone, ( ) =>
            {
                if ( OnFriendAccepted != null )
                {
                    OnFriendAccepted.Invoke( );
                }
            } );
        }


        public void OnClickDeclineButton( )
        {
            // The delete, sync and refresh chain runs only from this delegate, which is passed as
            // the confirm callback; the other callback is null.
            UiWinSimpleConfirm.CallbackDelegate confirm = ( ) =>
            {
                GameInstance.Instance.Network.MailBox.Delete
                (
                    new long[] { connectedData.ID },
                    ( ) =>
                    {
                        // The friend list is synced even on decline, and the notice appears only
                        // after the mailbox has been refreshed.
                        GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.SyncToServer( ( ) =>
                        {
                            GameInstance.Instance.PlayerData.MailBox.UpdateNow(
                                ( ) =>
                                {
                                    UiWinSimpleNotification.CreateA1( ConstString.UI_Friend_DeclineDone, ( ) =>
                                    {
                                        if ( OnFriendDeclined != null )
                                        {
                                            OnFriendDeclined.Invoke( );
                                        }
                                    } );
                                }
                            );
                        } );
                    }
                );
            };

            UiWinSimpleConfirm.CreateB1
            (
                ConstString.UI_Friend_Decline,
                confirm,
                null
            );
        }

        public override void OnSetItemData( int index, object obj )
        {
            base.OnSetItemData( index, obj );

            // The cast throws InvalidCastException if the list passes anything other than a
            // MailInfoViewOnly.
            connectedData = ( MailInfoViewOnly )obj;
            Init( );
        }

        private void Init( )
        {
            // Hidden until the account enquiry succeeds, so the row shows nothing for a sender
            // whose data has not arrived or who is not found.
            Contents.SetActive( false );

            GameInstance.Instance.Network.Account.EnquiryAccount( connectedData.SenderName,
                ( accountInfo ) =>
                {
                    // Unity's overloaded equality makes a destroyed component compare equal to
                    // null, so the callback does nothing if this row was destroyed while the
                    // request was pending.
                    if ( this == null )
                        return;

                    Contents.SetActive( true );

                    AccountMascotInfo mascotInfo = accountInfo.Mascot;
                    HeroSpec accountMascotSpec =
                        GameInstance.Instance.HeroSpec.specManager.GetAllSpecList().First( r => r.SetID == mascotInfo.SetID && r.Grade == mascotInfo.Grade );
                    GameInstance.Instance.ResourceManager.StartCoroutine( GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine( Mascot, accountMascotSpec.FaceIconName ) );
                    AccountLevelLabel.text = "Lv." + accountInfo.AccountLevel.ToString( );
                    UserNameLabel.text = accountInfo.UserName;

                    TimeSpan timeSpan = TimeManager.Now() - accountInfo.LastLoginTime;
                    // Days is greater than zero only from 24 hours on. For example, 30 hours gives
                    // the day format with 1, and 5.5 hours gives the hour format with 5, since
                    // both casts truncate.
                    if ( timeSpan.Days > 0 )
                    {
                        LastConnectionTime.text = string.Format( ConstString.UI_LastConnectTimeDayFormat_Modified, ( int )timeSpan.TotalDays );
                    }
                    else
                    {
                        LastConnectionTime.text = string.Format( ConstString.UI_LastConnectTimeHourFormat, ( int )timeSpan.TotalHours );
                    }

                    AcceptButtonLabel.text = ConstString.UI_Accept;
                    DeclineButtonLabel.text = ConstString.UI_Decline;
                },
                failureType =>
                {
                    // Returning Called here also keeps the default failure handling from running
                    // for a destroyed row.
                    if ( this == null )
                        return FailoverActions.Called;

                    // Only FindingUserFailed triggers cleanup; any other failure goes to
                    // ExitSystemByInconsistency.
                    if ( failureType == ServerFailureType.FindingUserFailed )
                    {
                        var mailInfoList = GameInstance.Instance.PlayerData.MailBox.MailList.FindAll(x => x.SenderName == connectedData.SenderName);
                        var mailIDList = mailInfoList.Select(x => x.ID).ToArray();

                        GameInstance.Instance.Network.MailBox.Delete
                        (
                            mailIDList,
                            ( ) =>
                            {
                                GameInstance.Instance.PlayerData.MailBox.UpdateNow(
                                ( ) =>
                                {
                                    // Raised after the mails are deleted and the mailbox is
                                    // refreshed, so the owner can drop this row.
                                    if ( OnInvalidUserFound != null )
                                    {
                                        OnInvalidUserFound.Invoke( );
                                    }
                                }
                            );
                            }
                        );
                    }
                    else
                    {
                        NetworkAPIHelper.ExitSystemByInconsistency( failureType );
                    }

                    // The result is Called whichever branch ran, so default failure handling never
                    // runs for the enquiry.
                    return FailoverActions.Called;
                }
            );
        }
    }
}

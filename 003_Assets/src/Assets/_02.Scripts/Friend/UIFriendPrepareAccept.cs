/*
 * Friend-request tab that refreshes the mailbox, keeps only mails whose template has the
 * FriendRequest box type, and shows them as rows, with an empty label when none remain. Rows
 * report accept, decline and invalid-sender events back to OnDataUpdated, which rebuilds the list
 * from the mailbox's current contents. DeleteAllRequests removes every such mail on the server and
 * then reruns Init.
 */
using Assets._02.Scripts.MailBox;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.Friend
{
    public class UIFriendPrepareAccept : MonoBehaviour
    {
        public UILabel PreapareAcceptListLabel;
        public AdvenceListContent FriendRequestListContent;
        public UILabel EmptyLabel;
        public UILabel DeleteAllRequestsButtonLabel;

        public void CloseTab( )
        {
            FriendRequestListContent.SetData( null );
        }

        public void Init( )
        {
            DeleteAllRequestsButtonLabel.text = ConstString.UI_DeleteAllFriendRequests;
            PreapareAcceptListLabel.text = ConstString.UI_Friend_WaitingRequestListLabel;
            EmptyLabel.text = ConstString.UI_Frined_NoFriendsRequests;
            // The list is built only after the mailbox has been fetched again, so it reflects the
            // server's state.
            GameInstance.Instance.PlayerData.MailBox.UpdateNow(
            ( ) =>
            {
                OnDataUpdated( );
            } );
        }

        private void OnDataUpdated( )
        {
            List<MailInfoViewOnly> mailList = new List<MailInfoViewOnly>( );
            List<MailInfoViewOnly> currentMailList = GameInstance.Instance.PlayerData.MailBox.MailList;
            for ( int i = 0; i < currentMailList.Count; i++ )
            {
                // Each mail type is mapped through its template. Only FriendRequest templates are
                // listed; other mail stays in the mailbox untouched.
                MailTemplateData mailTemplateData = MailBoxItemTemplateProcessor.GetMailTemplate( currentMailList[i].MailType );
                if ( mailTemplateData.MailBoxType == MailBoxType.FriendRequest )
                {
                    mailList.Add( currentMailList[i] );
                }
            }
            FriendRequestListContent.SetData( mailList.Cast<object>( ).ToList( ) );

            if ( mailList.Count <= 0 )
            {
                EmptyLabel.gameObject.SetActive( true );
            }
            else
            {
                EmptyLabel.gameObject.SetActive( false );
            }

            // With no requests left, the new-event mark on the Lobby item of the bottom menu is
            // cleared.
            if ( mailList.Count == 0 )
            {
                GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent( MenuItemType.Lobby );
            }

            // Each row is wired so that accepting, declining or finding an invalid sender rebuilds
            // this list.
            FriendRequestListContent.ForEachListItem( baseItem =>
            {
                UIFriendPrepareAcceptItem item = baseItem as UIFriendPrepareAcceptItem;
                if ( item != null )
                {
                    item.OnFriendAccepted += OnDataUpdated;
                    item.OnFriendDeclined += OnDataUpdated;
                    item.OnInvalidUserFound += OnDataUpdated;
                    return true;
                }
                return false;
            } );
        }
        public void DeleteAllRequests( )
        {
            List<long> deleteIDList = new List<long>( );
            List<MailInfoViewOnly> currentMailList = GameInstance.Instance.PlayerData.MailBox.MailList;
            for ( int i = 0; i < currentMailList.Count; i++ )
            {
                MailTemplateData mailTemplateData = MailBoxItemTemplateProcessor.GetMailTemplate( currentMailList[i].MailType );
                if ( mailTemplateData.MailBoxType == MailBoxType.FriendRequest )
                {
                    deleteIDList.Add( currentMailList[i].ID );
                }
            }
            // With no friend-request mail, nothing is sent and a notification says so.
            if ( deleteIDList.Count == 0 )
            {
                UiWinSimpleNotification.CreateA1( ConstString.UI_Frined_NoFriendsRequests );
                return;
            }

            GameInstance.Instance.Network.MailBox.Delete
            (
                deleteIDList.ToArray( ),
                ( ) =>
                {
                    // Init refetches the mailbox and rebuilds the list once it returns, while the
                    // done message is shown immediately.
                    Init();
                    UiWinSimpleNotification.CreateA1(ConstString.UI_DeleteAllFriendRequestsMsg);
                }
            );
        }
    }
}

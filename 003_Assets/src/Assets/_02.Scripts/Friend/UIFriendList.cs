/*
 * Friend list tab that fills the list widget from the synchronizer's cached FriendList, shows the
 * count against the level-based limit, and toggles an empty label. It also lets the player send
 * friendship points to every friend. The view refreshes on Init, after a send-all completes, and
 * whenever an item raises OnFriendDeleted; CloseTab clears the list data.
 */
using Assets._02.Scripts;
using Inn.Network.API.Definitions.PacketInfo;
using System;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.Friend
{
    public class UIFriendList : MonoBehaviour
    {
        public UILabel FriendCountValueLabel;
        public UILabel SendAllButtonLabel;
        public UILabel EmptyLabel;

        public AdvenceListContent FriendListContent;

        public void CloseTab( )
        {
            FriendListContent.SetData( null );
        }

        public void Init( )
        {
            SendAllButtonLabel.text = ConstString.UI_FriendShipPointSendAll_Modified;
            OnFriendDataUpdated( );
            EmptyLabel.text = ConstString.UI_Frined_NoFriends;
        }


        private void OnFriendDataUpdated( )
        {
            // A NullReferenceException, such as FriendList still being null before the first sync
            // finishes, ends the refresh silently and leaves the labels as they were.
            try
            {
                AccountEnquiryResult[] friendList = GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.FriendList;
                LevelData accountLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel( Inn.Network.API.Definitions.Types.LevelType.AccountLevel );
                var lobbySpec = GameInstance.Instance.LobbySpecManager.GetSpecOfLevel( accountLevel.Level );
                // Reads as the label followed by friends over AddFriendsLimit for the current
                // account level, e.g. "… 5/20".
                FriendCountValueLabel.text = string.Format( "{0} {1}/{2}", ConstString.UI_Friend_CurrentFriendCountLabel, friendList.Length, lobbySpec.AddFriendsLimit );
                FriendListContent.SetData( friendList.Cast<object>( ).ToList( ) );

                if ( friendList.Length <= 0 )
                {
                    EmptyLabel.gameObject.SetActive( true );
                }
                else
                {
                    EmptyLabel.gameObject.SetActive( false );
                }
                // Each built item is hooked so that deleting a friend from that row reruns this
                // refresh.
                FriendListContent.ForEachListItem( baseItem =>
                {
                    UIFriendListItem item = baseItem as UIFriendListItem;
                    if ( item != null )
                    {
                        item.OnFriendDeleted += OnFriendDataUpdated;
                        return true;
                    }

                    return false;
                } );
            }
            catch ( NullReferenceException )
            {

            }
        }

        public void OnClickSendAll( )
        {
            FriendProcedure.SendFriendShipPointToAllFriends( OnFriendDataUpdated );
        }
    }
}

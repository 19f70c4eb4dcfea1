/*
 * One row of the friend list, showing a friend's mascot icon, level, name and time since last
 * login, with buttons to delete the friend or send a friendship point. The list widget supplies
 * data through OnSetItemData. Actions go through FriendProcedure: a sent point redraws the row,
 * and a deletion raises OnFriendDeleted for the owning list.
 */
using Assets._02.Scripts;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using System;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.Friend
{
    public class UIFriendListItem : BaseListItem
    {
        public UITexture Mascot;
        public UILabel AccountLevelLabel;
        public UILabel UserNameLabel;
        public UILabel LastConnectionTime;
        public UILabel DeleteButtonLabel;

        public UISprite SendFriendPointButtonSprite;
        public UILabel SendFriendPointButtonLabel;

        AccountEnquiryResult accountInfo;
        /// <summary>
        /// Mirrors IsFriendShipPointSended as of the last Init and blocks repeat sends from this
        /// row.
        /// </summary>
        bool hasRecentlySentFriendshipPoint = false;

        public event Action OnFriendDeleted;
        public void OnClickDeleteButton( )
        {
            FriendProcedure.DeleteFriend( accountInfo, ( ) =>
            {
                if ( OnFriendDeleted != null )
                {
                    OnFriendDeleted.Invoke( );
                }
            } );
        }

        public void OnClickSendFriendPointButton( )
        {
            if ( !hasRecentlySentFriendshipPoint )
            {
                FriendProcedure.SendFriendShipPoint( new long[] { accountInfo.UserID }, OnSendFriendshipPointDone );
            }
        }

        private void OnSendFriendshipPointDone( )
        {
            // By the time this runs the send history has been re-synced, so Init sees the new
            // cooldown and switches the button to its sent state.
            Init( accountInfo );
        }

        public override void OnSetItemData( int index, object obj )
        {
            base.OnSetItemData( index, obj );
            Init( ( AccountEnquiryResult )obj );
        }

        public void Init( AccountEnquiryResult accountInfo )
        {
            this.accountInfo = accountInfo;

            AccountMascotInfo mascotInfo = accountInfo.Mascot;
            // First needs a hero spec whose SetID and Grade match the mascot; if none matches, it
            // throws.
            HeroSpec accountMascotSpec =
                GameInstance.Instance.HeroSpec.specManager.GetAllSpecList().First( r => r.SetID == mascotInfo.SetID && r.Grade == mascotInfo.Grade );
            GameInstance.Instance.ResourceManager.StartCoroutine( GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine( Mascot, accountMascotSpec.FaceIconName ) );
            AccountLevelLabel.text = "Lv." + accountInfo.AccountLevel.ToString( );
            UserNameLabel.text = accountInfo.UserName;

            TimeSpan timeSpan = TimeManager.Now( ) - accountInfo.LastLoginTime;
            // Whole days are shown once at least one full day has passed, otherwise whole hours.
            // For example, 1 day 5 hours shows 1 day, and 20 hours shows 20 hours.
            if ( timeSpan.Days > 0 )
            {
                LastConnectionTime.text = string.Format( ConstString.UI_LastConnectTimeDayFormat_Modified, ( int )timeSpan.TotalDays );
            }
            else
            {
                LastConnectionTime.text = string.Format( ConstString.UI_LastConnectTimeHourFormat, ( int )timeSpan.TotalHours );
            }


            if ( FriendProcedure.IsFriendShipPointSended( accountInfo.UserID ) )
            {
                hasRecentlySentFriendshipPoint = true;
                SendFriendPointButtonLabel.text = ConstString.SendDone;
                ButtonSpriteProcedure.SetDivideButtonGray( SendFriendPointButtonSprite );
            }
            else
            {
                hasRecentlySentFriendshipPoint = false;
                SendFriendPointButtonLabel.text = ConstString.Send;
                ButtonSpriteProcedure.SetDivideButtonYellow( SendFriendPointButtonSprite );
            }

            DeleteButtonLabel.text = ConstString.UI_Friend_DeleteFriend;
        }
    }
}

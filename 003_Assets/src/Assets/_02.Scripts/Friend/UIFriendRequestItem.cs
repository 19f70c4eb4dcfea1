/*
 * One friend row. It keeps the AccountEnquiryResult it was given, shows the mascot face, name,
 * level and time since last login, and sends a friend request for that account. OnSendRequestDone
 * is raised from the request's callback, and the owning tab uses it to re-init or refresh.
 */
using System;
using Inn.Network.API.Definitions.PacketInfo;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.Friend
{
    public class UIFriendRequestItem : BaseListItem
    {
        public UITexture Mascot;
        public UILabel UserNameLabel;
        public UILabel AccountLevelLabel;
        public UILabel LastConnectionTime;
        public UILabel RequestButtonLabel;

        AccountEnquiryResult accountInfo;

        public event Action OnSendRequestDone;

        public void OnClickRequestButton()
        {
            FriendProcedure.SendFriendRequest(accountInfo, () =>
                {
                    if (OnSendRequestDone != null)
                        OnSendRequestDone();
                });
        }

        /// <summary>
        /// The list content hands over each data element. The cast throws if the element is not an
        /// AccountEnquiryResult.
        /// </summary>
        public override void OnSetItemData(int index, object obj)
        {
            base.OnSetItemData(index, obj);
            Init((AccountEnquiryResult) obj);
        }

        public void Init(AccountEnquiryResult accountInfo)
        {
            this.accountInfo = accountInfo;

            var mascotInfo = accountInfo.Mascot;
            // The mascot spec is the first spec whose SetID and Grade both match the account's
            // mascot.
            var mascotSpec = GameInstance.Instance.HeroSpec.specManager.GetAllSpecList()
                .FirstOrDefault(r => r.SetID == mascotInfo.SetID && r.Grade == mascotInfo.Grade);
            // The face texture loads in a coroutine on ResourceManager, so the icon can appear
            // after Init returns.
            GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(Mascot, mascotSpec.FaceIconName));
            AccountLevelLabel.text = "Lv." + accountInfo.AccountLevel;
            UserNameLabel.text = accountInfo.UserName;
            var diffOfDate = TimeManager.Now() - accountInfo.LastLoginTime;
            // At least one whole day shows whole days, otherwise whole hours. For example, 1 day 5
            // h shows 1 with the day format, and 20 h shows 20 with the hour format.
            if(diffOfDate.Days > 0)
                LastConnectionTime.text = string.Format(ConstString.UI_LastConnectTimeDayFormat_Modified, (int) diffOfDate.TotalDays);
            else
                LastConnectionTime.text = string.Format(ConstString.UI_LastConnectTimeHourFormat, (int) diffOfDate.TotalHours);
            RequestButtonLabel.text = ConstString.UI_Friend_RequestButton;
        }
    }
}

/*
 * Drives the friend-search tab. Init requests the recommended list and resets the labels and
 * layout to the state with no search result. OnClickSearch looks up the typed id and fills
 * SearchingFriendInfo. The first time that item is shown, the middle group moves down and the
 * list's clip region shrinks. Sending a request from the searched item runs Init again. Sending
 * one from a list item runs OnClickRefresh.
 */
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

namespace Assets._02.Scripts.Friend
{
    public class UIFriendRequest : MonoBehaviour
    {
        /// <summary>
        /// Distance MiddleGroup moves down when the searched friend item is shown. It is also the
        /// amount the clip height shrinks (657 - 495 = 162).
        /// </summary>
        const float heightOfFriendInfoItem = 162f;
        const float oriClippingPanelHeight = 657f;
        const float oriClippingPanelPosY = 0f;

        public UILabel TitleLabel;
        public UILabel SubTitleLabel;
        public UILabel FindFriendNameLabel;
        public UILabel FindFriendValueLabel;
        public UILabel SearchButtonLabel;
        public UILabel RefreshButtonLabel;

        public GameObject MiddleGroup;

        public UIPanel FriendListPanel;
        public AdvenceListContent FriendListContent;
        public UIFriendRequestItem SearchingFriendInfo;
        public UILabel EmptyLabel;

        public ScrollIndicator scrollIndicator;

        public void CloseTab()
        {
            FriendListContent.SetData(null);
        }

        /// <summary>
        /// Also subscribed as SearchingFriendInfo's OnSendRequestDone handler, so sending a request
        /// hides the item, restores the layout and reloads the list.
        /// </summary>
        public void Init()
        {
            // The list arrives later through the network callback. The labels and layout below are
            // set right away.
            OnClickRefresh();
			
            TitleLabel.text = ConstString.UI_Friend_SearchFriend;
            SubTitleLabel.text = ConstString.UI_Friend_RecommendedFriendList;
            FindFriendNameLabel.text = ConstString.UI_Friend_TypeInFriendId;
            SearchButtonLabel.text = ConstString.UI_Search;
            RefreshButtonLabel.text = ConstString.UI_Refresh;
            FindFriendValueLabel.text = string.Empty;

            SearchingFriendInfo.gameObject.SetActive(false);

            MiddleGroup.transform.localPosition = Vector3.zero;

            // baseClipRegion is read as a copy, edited and assigned back, since changing the
            // returned struct would not update the panel.
            var clipRegion = FriendListPanel.baseClipRegion;
            clipRegion.y = oriClippingPanelPosY;
            clipRegion.w = oriClippingPanelHeight;
            FriendListPanel.baseClipRegion = clipRegion;

            EmptyLabel.text = ConstString.UI_Frined_NoFriendsToRecommend;
        }

        public void OnClickSearch()
        {
            // An empty input shows a notice and sends no request.
            if(FindFriendValueLabel.text == string.Empty)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Friend_TypeInFriendId);
                return;
            }

            FriendProcedure.FindFriend(FindFriendValueLabel.text, (result) =>
            {
                SearchingFriendInfo.Init(result);

                // 변화되는 UI가 있어도 입력페이지 초기화는 하지않고,
                // 입력창의 숫자를 건드려 새로운 내역을 검색할 수 있도록 한다.
                if (SearchingFriendInfo.gameObject.activeSelf == false)
                {
                    // Only a search made while the item is hidden shifts the layout. Later
                    // searches just re-fill the item, so the layout shift happens once until Init
                    // hides it again.
                    OnSearchingFriendAdded();
                }
            });
        }

        void OnSearchingFriendAdded()
        {
            SearchingFriendInfo.gameObject.SetActive(true);
            var offsetPosition = MiddleGroup.transform.localPosition;
            offsetPosition.y -= heightOfFriendInfoItem;
            MiddleGroup.transform.localPosition = offsetPosition;

            var clipRegion = FriendListPanel.baseClipRegion;
            // The top edge stays fixed (0 + 657/2 = 81 + 495/2 = 328.5) while the bottom edge
            // rises by 162.
            clipRegion.y = 81f;
            clipRegion.w = 495f;
            FriendListPanel.baseClipRegion = clipRegion;

            RefreshScrollIndicator();

            // Removing the handler before adding it keeps at most one Init subscription, however
            // often the item is shown.
            SearchingFriendInfo.OnSendRequestDone -= Init;
            SearchingFriendInfo.OnSendRequestDone += Init;
        }

        public void OnClickRefresh()
        {
            GameInstance.Instance.Network.Friend.GetRecommendFriendList(result =>
            {
                // The result array is passed to the list content as a list of objects.
                FriendListContent.SetData(result.Cast<object>().ToList());

                // EmptyLabel is visible only when the server returns zero recommendations.
                if (result.Length > 0)
                {
                    EmptyLabel.gameObject.SetActive(false);
                }
                else
                {
                    EmptyLabel.gameObject.SetActive(true);
                }

                // Each UIFriendRequestItem row gets OnClickRefresh, so a request sent from a row
                // reloads the list.
                FriendListContent.ForEachListItem(baseItem =>
                    {
                       var friendItemControl = baseItem as UIFriendRequestItem;
                        if (friendItemControl != null)
                        {
                            friendItemControl.OnSendRequestDone += OnClickRefresh;
                            return true;
                        }
                        return false;
                    });
            });
        }

        void RefreshScrollIndicator()
        {
            scrollIndicator.Refresh();
        }
    }
}

/*
 * Sends a reclassify request for an item together with a chosen catalyst, then applies the
 * server's answer to local data. The reply handler consumes one catalyst locally and puts the
 * unpacked new item where the old one was, either in its hero's slot or in the inventory. It then
 * plays the blacksmith upgrade animation. Only when that animation ends does it open the result
 * popup, post an SR chat notice if the grade applies and call the caller's callback.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Base.Common;

public class UiWinPopUpSelectCatalystServerControl
{
	public void SendRequest(ItemInstance item, int catalystIndex, System.Action callback)
	{
		var request = new ReclassifyRequestInfo();
		request.ItemInstanceID = item.InstanceID;
		request.CatalystSpecIndex = catalystIndex;

		// The lambda captures the original item and the catalyst index, so the handler can still
		// compare old and new after the reply arrives.
		GameInstance.Instance.Network.Item.Reclassify(request,
			(responseItem) => ReclassifyResponseHandler(item, catalystIndex, responseItem, callback));
	}

	private void ReclassifyResponseHandler(ItemInstance item, int catalystIndex, Inn.Network.API.Definitions.PacketInfo.ItemInfo responseItem, System.Action callback)
	{
		// 일단 카탈리스트 소모시켜주고
		ItemInventoryData inventory = GameInstance.Instance.PlayerData.InventoryData;
		// Exactly one catalyst is removed per reclassify, matching the count of 1 used for the
		// animation item below.
		inventory.RemoveMiscItem(catalystIndex, 1);

		ItemInstance newItem = responseItem.Unpack();
		// A nonzero owner id means the item is equipped. The new item then replaces it in the same
		// slot instead of going through the inventory.
		if (item.OwnerHeroInstanceId != 0)
		{
			EquipItems(item.OwnerHeroInstanceId, item, newItem);
		}
		else
		{
			inventory.RemoveItem(item);
			inventory.AddItem(newItem, false);
		}

		var eventController = GameInstance.Instance.BlacksmithEventControl;
		List<ItemInstance> tempItems = new List<ItemInstance>();
		// A throwaway misc item stands for the consumed catalyst, so the animation can show what
		// was spent.
		tempItems.Add(GameInstance.Instance.ItemGenSpec.CreateMiscItem(catalystIndex, 1));
		GameInstance.Instance.StartCoroutine(eventController.Upgrade( item, newItem, tempItems.ToArray(), () =>
			{
				WinItemReclassifyResultPopup.Create(newItem); // 결과
				if (newItem.InnerGrade == Inn.Network.API.Definitions.Types.ItemInnerGrade.SR)
				{
					TrySendChatMessage_Quality_SR_Equip(newItem);
				}
				// The callback runs only after the animation finishes and the popup is open, not
				// when the network reply arrives.
				if (callback != null)
				{
					callback();
				}
			}));
	}
        
	private void TrySendChatMessage_Quality_SR_Equip(ItemInstance item)
	{
		var itemUsedType = "blacksmith";
		//레벨 등급별로 채팅창에 띄우기
		GameInstance.Instance.Chat.GeneralChannel.NoticeTakedItem_For_SR(item.BaseItemIndex, item.Options, item.OptionValues, item.ItemRarity, item.InnerGrade, itemUsedType, item.SuperGrandSlammerName);
	}

	private void EquipItems(long heroID, ItemInstance oldItem, ItemInstance newItem)
	{
		var hero = GameInstance.Instance.PlayerData.HeroManager.FindById(heroID);
		// When no hero matches the id, the call does nothing.
		if (hero != null)
		{
			HeroProcedure.EquipItem(hero, newItem, oldItem.EquippedSlotIndex);
		}
	}
}

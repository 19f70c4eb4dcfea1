/*
 * Popup for choosing what goes into one equipment slot of a hero. Create pushes the window and
 * sets its fields. Init then limits the inventory list to free, non-quest items of the slot's
 * subcategory, and wires a UiHeroEquipmentInventoryController whose StatusChanged refreshes the
 * comparison and buttons. The release and equip buttons send a request to the server and apply the
 * change locally only in its success callback. The popup then closes after refreshing the hero's
 * equipment and rune icons.
 */
using Assets._02.Scripts.HeroManagement;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;
using UnityEngine;

public class UIWinPopUpHeroDetailEquipItemControl : UiWindow
{
	private UiHeroEquipmentIconUpdater equipmentIconUpdater;
	private UiHeroRuneIconUpdater runeIconUpdater;
	public UiEquipmentCompare EquipmentCompareUIController;
	public InventoryControllerEquip EquipListController;
	public UILabel CandidaatesTitleLabel;
	public GameObject ReleaseItemButton;
	public UILabel ReleaseItemButtonLabel;
	public GameObject EquipItemButton;
	public UILabel EquipItemButtonLabel;

	private HeroData targetHeroData;
	private UiHeroEquipmentInventoryController heroEquipmentController;
	private int slotIndex;

	public static UIWinPopUpHeroDetailEquipItemControl Create(HeroData heroData, UiHeroEquipmentIconUpdater equipmentIconUpdater, UiHeroRuneIconUpdater runeIconUpdater, int slotIndex)
	{
		// Fields are set before Init because Init reads slotIndex and targetHeroData.
		var p = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HeroManagement/WinPopUpHeroDetailEquipItemControl", false) as UIWinPopUpHeroDetailEquipItemControl;
		p.targetHeroData = heroData;
		p.equipmentIconUpdater = equipmentIconUpdater;
		p.runeIconUpdater = runeIconUpdater;
		p.slotIndex = slotIndex;
		p.Init();
		p.Show();
		return p;
	}

	private void Init()
	{
		CandidaatesTitleLabel.text = ConstString.UI_HeroDetail_EquipCandidates;
		ReleaseItemButtonLabel.text = ConstString.ReleaseItem;
		EquipItemButtonLabel.text = ConstString.EquipItem;

		// slotIndex picks the slot type, which maps to the item subcategory the candidate list is
		// limited to.
		var slotType = SharedConstants.HeroEquipmentSlotTypeInfo[this.slotIndex];
		ItemSubCategory itemType = ItemSlotTypeHelper.ToSubCategory(slotType);
		// Candidates must be unequipped (owner 0), not quest items, and of this slot's
		// subcategory.
		EquipListController.Filter += (ItemInstance itemInstance) => itemInstance.OwnerHeroInstanceId == 0 && itemInstance.BaseSpec.QuestType != ItemQuestType.Quest && itemInstance.BaseSpec.ItemSubCategory == itemType;

		heroEquipmentController = new UiHeroEquipmentInventoryController(EquipListController, this.targetHeroData, slotIndex);
		heroEquipmentController.StatusChanged += this.SetItemComparisonInfo;

		SetItemComparisonInfo();
	}

	private void SetItemComparisonInfo()
	{
		// Both buttons start hidden. Release shows when the slot is occupied and nothing is
		// picked, equip shows whenever an item is picked, and neither shows for an empty slot with
		// no pick.
		ReleaseItemButton.SetActive(false);
		EquipItemButton.SetActive(false);
		ItemInstance current = null;

		var equipmentList = this.targetHeroData.Equipments;
		current = equipmentList[heroEquipmentController.SelectedSlot];

		ItemInstance selected = null;
		if (heroEquipmentController.SelectedItemId != 0)
		{
			long itemInstanceId = heroEquipmentController.SelectedItemId;
			selected = GameInstance.Instance.PlayerData.InventoryData.FindEquipmentItem(itemInstanceId);
		}

		EquipmentCompareUIController.UpdateForm(current, selected);

		if (current != null && selected == null)
		{
			ReleaseItemButton.SetActive(true);
		}
		else if (selected != null)
		{
			EquipItemButton.SetActive(true);
		}
	}

	public void OnClickEquipmentCompareCloseButton()
	{
		// Icons are refreshed from the hero before hiding so the detail screen shows the equip or
		// unequip just applied.
		equipmentIconUpdater.UpdateFrom(targetHeroData);
		runeIconUpdater.UpdateFrom(targetHeroData);
		Hide();
	}

	public void OnClickReleaseItem()
	{	
		int useMaterialIndex = 0;
		ItemInstance targetItem = targetHeroData.Equipments[heroEquipmentController.SelectedSlot];

		// The popup reports the gold chosen; zero means the unequip is paid with a material
		// instead.
		UIWinPopUpUnequipItem.Create(targetItem, (int useGold) =>
		{
			GameInstance.Instance.Network.Item.Unequip(targetHeroData.InstanceID, heroEquipmentController.SelectedSlot, useGold, () =>
			{
				PlayerData pd = GameInstance.Instance.PlayerData;
				int slotIndex = heroEquipmentController.SelectedSlot;
				// Local state changes only here, after the server confirms the unequip.
				ItemInstance unequippedItem = HeroProcedure.UnequipItem(targetHeroData, slotIndex);

				if (useGold > 0)
				{
					AccountProcedure.Pay(CostType.GOLD, useGold);
				}
				else
				{
					// The material is looked up by the unequip subcategory and the removed item's
					// rarity, and one unit is taken from the misc inventory.
					ItemGenBaseSpec itemGenBaseSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec( ItemSubCategory.MATERIAL_UNEQUIP, targetItem.ItemRarity );
					useMaterialIndex = itemGenBaseSpec.UniqueIndex;
				}
				
				if( useMaterialIndex != ItemGenBaseSpec.InvalidIndex ) 
					pd.InventoryData.RemoveMiscItem(useMaterialIndex, 1);

				OnClickEquipmentCompareCloseButton();
				PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.TakeOffEquipment);
				MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.TakeOffEquipment);
			});
		});
	}

	public void OnClickEquipItem()
	{
		long itemInstanceId = heroEquipmentController.SelectedItemId;
		ItemInstance item = GameInstance.Instance.PlayerData.InventoryData.FindEquipmentItem(itemInstanceId);

		// One entry per equipment slot, all 0 except the chosen slot, which gets the new item's
		// ID, so six slots with slot 2 chosen gives [0, 0, id, 0, 0, 0].
		List<long> newItemSlot = new System.Collections.Generic.List<long>();
		for(int index = 0; index < targetHeroData.Equipments.Count; index++)
		{
			newItemSlot.Add(0);
		}

		int slotIndex = heroEquipmentController.SelectedSlot;
		newItemSlot[slotIndex] = item.InstanceID;

		// An occupied slot needs confirmation before the request is sent.
		if( targetHeroData.Equipments[slotIndex] != null ) 
		{
			UiWinSimpleConfirm.CreateB1(ConstString.UI_IfYouDoNotReleaseEquipWillBeRemove, () =>
			{
				SendEquipItemPacket( newItemSlot, item, slotIndex );
			});
		}
		else
		{
			SendEquipItemPacket( newItemSlot, item, slotIndex );
		}

	}

	private void SendEquipItemPacket( List<long> newItemSlot, ItemInstance item, int slotIndex )
	{
		GameInstance.Instance.Network.Item.Equip( targetHeroData.InstanceID, newItemSlot, () =>
		{
			// The local equip, the mission count and the close happen only after the server
			// confirms.
			HeroProcedure.EquipItem(targetHeroData, item, slotIndex);
			GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.Item_Equip, 1);
			OnClickEquipmentCompareCloseButton();
		} );
	}
}

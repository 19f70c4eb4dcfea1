/*
 * Runs a bulk-sell mode over an equipment inventory list. Begin turns the mode on, adds a filter
 * to the list controller and rebuilds the list. While the mode is on, clicks toggle icons into
 * selectedIconList, and SaleGold is kept as the sum of their sell prices.
 * CheckItemsGradeFirstAndSaleItem asks for confirmation when a high-rarity item is selected, then
 * SaleItem sends the IDs to the server. Clear ends the mode and resets the selection and list, and
 * StatusChanged fires after each change so listeners can refresh.
 */
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Linq;
using System;
using System.Collections.Generic;

namespace Assets._02.Scripts.HeroManagement
{
	public class EquipmentItemSaleController
	{
		public event Action StatusChanged;

		private InventoryControllerEquip equipListController;
		private List<InventoryIconContext<ItemInstance>> selectedIconList = new List<InventoryIconContext<ItemInstance>>();

		public int SaleGold { get; private set; }
		public bool IsRunning { get; private set; }

		public EquipmentItemSaleController(InventoryControllerEquip equipListController)
		{
			this.equipListController = equipListController;
			// Subscribed once for this object's lifetime; the handler branches on IsRunning
			// instead of being added and removed.
			equipListController.Clicked += this.OnIconClicked;
		}

		/// <summary>
		/// Added as the list filter during sale mode, so only items whose quest type is Normal are
		/// listed.
		/// </summary>
		private bool Filter(ItemInstance item)
		{
			return item.BaseSpec.QuestType == ItemQuestType.Normal;
		}

		private void OnIconClicked(InventoryIconContext<ItemInstance> iconContext, bool isLongPress)
		{
			if (iconContext == null || iconContext.TargetData == null)
			{
				return;
			}

			if (this.IsRunning)
			{
				// While selling, equipped items (nonzero owner hero) can neither be selected nor
				// opened in detail.
				if (iconContext.TargetData.OwnerHeroInstanceId != 0)
				{
					return;
				}

				if (isLongPress)
				{
					UiWinPopUpEquipDetail.Create(iconContext.TargetData);
				}
				else
				{
					if (iconContext.TargetData.IsModifying)
					{
						return;
					}

					// A second click deselects, and SaleGold moves by the same SellPrice both
					// ways, so selecting 120 and 80 gives 200 and deselecting the 80 leaves 120.
					if (this.selectedIconList.Contains(iconContext))
					{
						this.selectedIconList.Remove(iconContext);

						iconContext.IsChecked = false;
						iconContext.IsButtonColorActive = true;
						iconContext.IsSellTarget = false;

						this.SaleGold -= iconContext.TargetData.SellPrice;
					}
					else
					{
						this.selectedIconList.Add(iconContext);

						iconContext.IsChecked = false;
						iconContext.IsButtonColorActive = true;
						iconContext.IsSellTarget = true;

						this.SaleGold += iconContext.TargetData.SellPrice;
					}

					if (this.StatusChanged != null)
					{
						this.StatusChanged();
					}
				}
			}
			else
			{
				UiWinPopUpEquipDetail.Create(iconContext.TargetData);
				return;
			}
		}

		public void Clear()
		{
			this.IsRunning = false;
			// Removing the same method group detaches the delegate that Begin added.
			equipListController.Filter -= this.Filter;

			SaleGold = 0;
			
			// Iterates over a copy, because removing from the list while enumerating it directly
			// would throw.
			foreach (var iconContext in this.selectedIconList.ToArray())
			{
				iconContext.IsButtonColorActive = true;
				iconContext.IsChecked = false;

				this.selectedIconList.Remove(iconContext);
			}

			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}

			this.equipListController.Clear();
			this.equipListController.SetAutoStatusLabel();
			this.equipListController.ClearAutoBlindIcon();
			this.equipListController.CreateListContents(null, true, false);
		}

		public void Begin()
		{
			this.IsRunning = true;
			equipListController.Filter += this.Filter;

			this.equipListController.Clear();
			this.equipListController.SetAutoStatusLabel();
			this.equipListController.SetAutoBlindIcon();
			this.equipListController.CreateListContents(null, true, false);

			foreach (var iconContext in this.equipListController.IconDataList)
			{
				// Dims equipped items, which cannot be selected in this mode.
				if (iconContext.TargetData.OwnerHeroInstanceId != 0)
				{
					iconContext.IsButtonColorActive = false;
				}
			}

			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}
		}

		public void CheckItemsGradeFirstAndSaleItem(Action successCallback)
		{
			bool isHighRarityItemIncluded = false;

			for (int i = 0; i < this.selectedIconList.Count; i++)
			{
				var itemData = this.selectedIconList[i].TargetData;
				if (itemData != null)
				{
					var rarity = itemData.BaseSpec.Rarity;
					// One such rarity is enough to stop the scan and require the popup, whose
					// confirm action is the only path to the sale.
					if (rarity == Rarity.Unique ||
						rarity == Rarity.Legend ||
						rarity == Rarity.BRARITY_MAX)
					{
						isHighRarityItemIncluded = true;
						break;
					}
				}
			}

			if (isHighRarityItemIncluded)
			{
				WinHighGradeIncludedNotification.Create(ConstString.UI_SellItem_HighGradeEquipmentIncluded,
				ConstString.UI_SellItem_Confirm,
				() =>
				{
					SaleItem(successCallback);
				}, null);
			}
			else
			{
				SaleItem(successCallback);
			}
		}

		private void SaleItem(Action successCallback)
		{
			// The IDs are copied into an array here because Clear, further down, empties
			// selectedIconList before the server replies.
			var saleItemList = this.selectedIconList.Select(r => r.TargetData.InstanceID).ToArray();

			if (saleItemList.Length > 0)
			{
				GameInstance.Instance.Network.Inventory.SaleEquipments(saleItemList, () =>
				{
					ItemInventoryData inventoryData = GameInstance.Instance.PlayerData.InventoryData;

					int gold = 0;
					for (int i = 0; i < saleItemList.Length; ++i)
					{
						ItemInstance item = inventoryData.FindEquipmentItem(saleItemList[i]);
						// Gold is credited from each item's SellPrice as found in the inventory at
						// reply time, not from SaleGold.
						AccountProcedure.IncreaseGold(item.SellPrice, true);
						gold += item.SellPrice;
						inventoryData.RemoveItem(item);
					}

					WinAmountOfGoodsGained.CreateGold(ConstString.UI_SellItem_Result, gold, null);

					if (successCallback != null)
					{
						successCallback();
					}

					this.equipListController.CreateListContents(null, false, false);
				});
			}

			// Runs right after the request is sent, and also when nothing was selected, in which
			// case no request goes out.
			this.Clear();
		}

		public void CancelSale(Action onCancel)
		{
			this.OnCancelSaleConfirmed(onCancel);
		}

		private void OnCancelSaleConfirmed(Action callback)
		{
			this.Clear();
			if (callback != null)
			{
				callback();
			}
		}
	}
}

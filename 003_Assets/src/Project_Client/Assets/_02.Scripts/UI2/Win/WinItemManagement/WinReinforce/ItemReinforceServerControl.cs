/*
 * Sends a reinforce request and, once the server permits it, applies the result to local state.
 * OnRequestPermitted writes the new level and points onto the item and credits missions for the
 * levels gained. It removes the spent ores, pays the gold and starts the upgrade animation, which
 * ends by opening the result popup and updating quest progress. IsServerResponsReached is false
 * while a request is outstanding. It becomes true once the local update has run and the animation
 * has been started, which is before that animation finishes.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;

public class ItemReinforceServerControl
{
	// 강화!
	public void SendReinforceRequest(ItemInstance item, Dictionary<int, int> materials, System.Action OnServerResponseReached)
	{
		IsServerResponsReached = false;

		GameInstance.Instance.Network.Item.Reinforce(item.InstanceID, materials,
			(ReinforceEquipmentPermitInfo x) =>
			{
				// Local state is updated before the caller's callback runs. The selection window
				// relies on this when it calls Init to redraw from the already reinforced item.
				OnRequestPermitted(item, x, materials);

				if (OnServerResponseReached != null)
				{
					OnServerResponseReached();
				}
			});
	}

	void OnRequestPermitted(ItemInstance item, ReinforceEquipmentPermitInfo info, Dictionary<int, int> materials)
	{
		// These are captured before the item is changed in place, so the result popup can still
		// show before and after.
		int originalReinforceLevel = item.ReinforceLevel;
		float originalMainValue = item.MainValue;

		item.ResetReinforceLevel(info.Level, info.Point);

		int afterLevel = item.ReinforceLevel;
		// Missions count the levels gained, for example going from level 3 to 5 adds 2. A
		// reinforcement with no level-up adds nothing.
		if (afterLevel > originalReinforceLevel)
		{
			GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.Reinforce, afterLevel - originalReinforceLevel);
		}

		ItemInventoryData inventory = GameInstance.Instance.PlayerData.InventoryData;
		List<ItemInstance> usedItems = new List<ItemInstance>();
		// 강화석 로컬 제거
		foreach (var it in materials)
		{
			usedItems.Add(GameInstance.Instance.ItemGenSpec.CreateMiscItem(it.Key, it.Value));
			inventory.RemoveMiscItem(it.Key, it.Value);
		}
		// 골드, 강화석 소모 
        
		AccountProcedure.Pay(Inn.Network.API.Definitions.Types.CostType.gold, info.usedGold);

		// 연출 시작
		var eventController = GameInstance.Instance.BlacksmithEventControl;
		// The same instance is passed as both before and after, because reinforcement changes the
		// item in place rather than replacing it.
		GameInstance.Instance.StartCoroutine(eventController.Upgrade(item, item, usedItems.ToArray(), () =>
			{
                Assets._02.Scripts.UI2.Win.WinItemManagement.WinItemReinforceResultPopup.Create(item, originalReinforceLevel, originalMainValue);
                PubRequestProcedure.UpdateCommissionProgress(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.Reinforce, "Reinforce");
				MainQuestProcedure.UpdateQuestProgress(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.Reinforce, "Reinforce");
			}));

		IsServerResponsReached = true;
	}

	public bool IsServerResponsReached { get; private set; }
}

/*
 * Sends a hero's reinforce request with material indices and counts, and applies the server's
 * permit to local data. The hero's level and point are overwritten, mission progress is raised by
 * the number of levels gained, the spent materials are removed from the inventory, and commission
 * and main quest progress are updated. The response flag is raised last, so anything polling it
 * sees all local updates finished.
 */
using Inn.Client.Network.RawClients;
using System.Collections.Generic;
using UnityEngine;
using Inn.Network.API.Definitions.PacketInfo;

/// <summary>
/// Processes reinforce requset to server and get results
/// </summary>
public class HeroReinforceServerControl
{
	/// <summary>
	/// False from each `SendReinforceRequest` until its callback has finished every local update.
	/// </summary>
	public bool IsServerResponsReached { get; private set; }
	
	public void SendReinforceRequest(HeroData hero, Dictionary<int, int> materials)
	{
		IsServerResponsReached = false;
		
		GameInstance.Instance.Network.TrainingRoom.Reinforce(hero.InstanceID, materials, (x) => OnRequestPermitted(hero, x, materials));
	}

	private void OnRequestPermitted(HeroData hero, TrainingRoomReinforcePermitInfo info, Dictionary<int, int> materials)
	{
		// Level up quest check
		var oldReinforceLevel = hero.ReinforceLevel.Level;
		hero.ReinforceLevel.SetReinforceLevel(info.Level);
		hero.ReinforceLevel.SetReinforcePoint(info.Point);
		var newReinforceLevel = hero.ReinforceLevel.Level;
		// Mission progress counts levels gained. For example, going from 2 to 4 adds 2, and no
		// change adds nothing.
		if (newReinforceLevel > oldReinforceLevel)
		{
			GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.IncreseHeroReinforceLevelXTimes, newReinforceLevel - oldReinforceLevel);
		}
		
		// Subtract materials
		var inventory = GameInstance.Instance.PlayerData.InventoryData;
		// Each key is an item's unique index and each value is the count to remove.
		foreach (var material in materials)
		{
			inventory.RemoveMiscItem(material.Key, material.Value);
		}
		
		// Commission quest progress update
		PubRequestProcedure.UpdateCommissionProgress(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.ItemMake, "Reinforce");
		
		// Main quest progress update
		MainQuestProcedure.UpdateQuestProgress(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.ItemMake, "Reinforce");
		
		IsServerResponsReached = true;
	}
}

/*
 * Keeps the bottom menu's new-work badges in step with timed jobs in each inn room. Six static
 * maps record, per job id, the real-time event that will flag the room's menu item at finish time.
 * A job that had already finished is stored with 0 and its badge is set at once. The Update
 * methods can run repeatedly, because ids already in a map are skipped. BoostWork moves a job's
 * event to a new finish time, and RemoveWork drops a job and clears the badge of any room left
 * with no tracked jobs. The maps are static, so all callers share them for the whole session.
 */
using System.Collections.Generic;
using Assets._02.Scripts.MailBox;
using Common.Enums;
using Handlers;
using gartaVel.Engine.Time;
using Inn.Client.Network;
using Inn.Network.API.Definitions.PacketInfo;
using LathGames.Util;
using UnityEngine;

public class MenuItemNewIconControlProcedure
{

	/// <summary>
	/// Keyed by floor level id rather than by a job instance id.
	/// </summary>
	private static readonly Dictionary<long, long> innownerWorkEventList = new Dictionary<long, long>();
	private static readonly Dictionary<long, long> shopWorkEventList = new Dictionary<long, long>();
	private static readonly Dictionary<long, long> restaurantWorkEventList = new Dictionary<long, long>();
	private static readonly Dictionary<long, long> bedroomWorkEventList = new Dictionary<long, long>();
	private static readonly Dictionary<long, long> blacksmithWorkEventList = new Dictionary<long, long>();
	private static readonly Dictionary<long, long> trainingroomWorkEventList = new Dictionary<long, long>();

	/// <summary>
	/// Registers every current job in all six rooms, then checks the mailbox for friend requests.
	/// </summary>
	public static void Init()
	{
		UpdateInnOwnerRoom();
		UpdateShop();
		UpdateBedRoom();
		UpdateTrainingRoom();
		UpdateRestaurantRoom();
		UpdateBlacksmithRoom();
		UpdateLobby();
	}

	private static void UpdateLobby()
	{
		GameInstance.Instance.PlayerData.MailBox.UpdateNow();

		var mailList = GameInstance.Instance.PlayerData.MailBox.MailList;
		// Stops at the first friend request found, since one is enough to flag the Lobby item;
		// nothing in this class clears that flag.
		for (int i = 0; i < mailList.Count; i++)
		{
			var mailTemplate = MailBoxItemTemplateProcessor.GetMailTemplate(mailList[i].MailType);

			if (mailTemplate.MailBoxType == Assets._02.Scripts.MailBox.MailBoxType.FriendRequest)
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Lobby);
				break;
			}
		}


	}

	public static void UpdateInnOwnerRoom()
	{
		var infoList = GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus;
		var lvDataList = GameInstance.Instance.PlayerData.LevelManager.InnLevelData;

		// Only levels with a reinforce status entry are tracked. The lookup uses the level id from
		// the list, but the map is keyed by info.LevelID.
		foreach (var lvid in lvDataList)
		{
			FloorReinforceStatusInfo info;

			if (!infoList.TryGetValue(lvid, out info))
			{
				continue;
			}

			if (innownerWorkEventList.ContainsKey(info.LevelID))
			{
				continue;
			}

			UTCDateTime endTime = info.EndTime;
			long id = 0;

			// A job whose end time has passed sets the badge now and is stored with event id 0;
			// otherwise an event fires at the end time. Example: with an end of 10:00, a current
			// time of 9:50 registers an event, while 10:05 sets the badge immediately.
			if (endTime <= TimeManager.Now())
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Library);
			}
			else
			{
				id =
					GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(endTime,
						() => { GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Library); });
			}

			// Add throws on a repeated key; the ContainsKey check above keeps that from happening
			// within this map.
			innownerWorkEventList.Add(info.LevelID, id);
		}
	}

	public static void UpdateShop()
	{
		var container = GameInstance.Instance.PlayerData.AlchemyDataManager;
		var alchemyLabors = container.GetAllWorkList();

		foreach (var labor in alchemyLabors)
		{
			if(shopWorkEventList.ContainsKey(labor.InstanceID))
			{
				continue;
			}

			UTCDateTime endTime = labor.FinishTime;
			long id = 0;

			if (endTime <= TimeManager.Now())
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.AlchemyRoom);
			}
			else
			{
				id = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(endTime, () =>
				{
					GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.AlchemyRoom);
				});
			}

			shopWorkEventList.Add(labor.InstanceID, id);
		}

	}

	public static void UpdateBedRoom()
	{
		var container = GameInstance.Instance.BedManager;
		var beds = container.GetBedStates();

		foreach (var labor in beds)
		{
			// Empty beds have no user and are skipped; occupied beds are keyed by the user's
			// instance id.
			if(labor.User == null)
			{
				continue;
			}

			if (bedroomWorkEventList.ContainsKey(labor.User.InstanceID))
			{
				continue;
			}

			UTCDateTime endTime = labor.FinishTime;
			long id = labor.User.InstanceID;
			long eventId = 0;

			if (endTime <= TimeManager.Now())
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Bedroom);
			}
			else
			{
				eventId = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(endTime, () =>
				{
					GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Bedroom);
				});
			}

			bedroomWorkEventList.Add(labor.User.InstanceID, eventId);
		}

	}

	public static void UpdateTrainingRoom()
	{
		var container = GameInstance.Instance.PlayerData.TrainingDataManager;
		var infoList = container.GetTrainingInfoList();

		foreach (var info in infoList)
		{
			// Training jobs are keyed by trainee id.
			if (trainingroomWorkEventList.ContainsKey(info.TraineeId))
			{
				continue;
			}

			UTCDateTime endTime = info.FinishTime;
			long id = info.TraineeId;
			long eventId = 0;

			if (endTime <= TimeManager.Now())
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.TrainingRoom);
			}
			else
			{
				eventId = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(endTime, () =>
				{
					GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.TrainingRoom);
				});
			}

			trainingroomWorkEventList.Add(id, eventId);
		}

	}

	public static void UpdateRestaurantRoom()
	{
		var container = GameInstance.Instance.PlayerData.RestaurantDataManager;
		var restaurantLabors = container.GetAllWorkList();

		foreach (var labor in restaurantLabors)
		{
			if (restaurantWorkEventList.ContainsKey(labor.InstanceID))
			{
				continue;
			}

			long id = 0;

			if (labor.FinishTime <= TimeManager.Now())
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Restaurant);
			}
			else
			{
				id = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(labor.FinishTime, () =>
				{
					GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Restaurant);
				});
			}

			restaurantWorkEventList.Add(labor.InstanceID, id);
		}
	}

	public static void UpdateBlacksmithRoom()
	{
		var container = GameInstance.Instance.PlayerData.BlacksmithLaborManager;
		var blacksmithWorks = container.BlacksmithWorkList;

		foreach (var labor in blacksmithWorks)
		{
			if (blacksmithWorkEventList.ContainsKey(labor.InstanceID))
			{
				continue;
			}

			long id = 0;

			if (labor.FinishTime <= TimeManager.Now())
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(MenuItemType.Blacksmith);
			}
			else
			{
				id = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(labor.FinishTime, () =>
				{
					GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(MenuItemType.Blacksmith);
				});
			}

			blacksmithWorkEventList.Add(labor.InstanceID, id);
		}

	}

	/// <summary>
	/// Looks for the id in the library, shop, restaurant and blacksmith maps in that order and
	/// re-times only the first match; ids found in none of these are ignored. The stored event is
	/// deregistered and replaced by one at newFinishTime.
	/// </summary>
	public static void BoostWork(long instanceID, UTCDateTime newFinishTime)
	{
		long value;

		if (innownerWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			value = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(newFinishTime, () =>
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Library);
			});
			// Remove then Add replaces the entry; Add alone would throw on the existing key.
			innownerWorkEventList.Remove(instanceID);
			innownerWorkEventList.Add(instanceID, value);
		}
		else if (shopWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			value = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(newFinishTime, () =>
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.AlchemyRoom);
			});
			shopWorkEventList.Remove(instanceID);
			shopWorkEventList.Add(instanceID, value);
		}
		else if (restaurantWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			value = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(newFinishTime, () =>
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(global::MenuItemType.Restaurant);
			});
			restaurantWorkEventList.Remove(instanceID);
			restaurantWorkEventList.Add(instanceID, value);
		}
		else if (blacksmithWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			value = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(newFinishTime, () =>
			{
				GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(MenuItemType.Blacksmith);
			});
			blacksmithWorkEventList.Remove(instanceID);
			blacksmithWorkEventList.Add(instanceID, value);
		}
	}

	/// <summary>
	/// Removes the id from the first of the six maps holding it and deregisters its stored event
	/// id, then refreshes the badges. UpdateIconStatus runs even when no map holds the id.
	/// </summary>
	public static void RemoveWork(long instanceID)
	{
		long value;

		if (innownerWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			innownerWorkEventList.Remove(instanceID);
		}
		else if (shopWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			shopWorkEventList.Remove(instanceID);
		}
		else if (restaurantWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			restaurantWorkEventList.Remove(instanceID);
		}
		else if (bedroomWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			bedroomWorkEventList.Remove(instanceID);
		}
		else if (trainingroomWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			trainingroomWorkEventList.Remove(instanceID);
		}
		else if (blacksmithWorkEventList.TryGetValue(instanceID, out value))
		{
			GameInstance.Instance.RealTimeEventManager.DeregisterEvent(value);
			blacksmithWorkEventList.Remove(instanceID);
		}
		UpdateIconStatus();
	}

	/// <summary>
	/// Clears a room's badge only when its map is empty and, for every room except the library, its
	/// level exists. A map with any entries leaves its badge untouched.
	/// </summary>
	private static void UpdateIconStatus()
	{
		if(innownerWorkEventList.Count == 0)
		{
			GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(global::MenuItemType.Library);
		}

		if(shopWorkEventList.Count == 0 && GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.Alchemy) != null)
		{
			GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(global::MenuItemType.AlchemyRoom);
		}
		if(restaurantWorkEventList.Count == 0 && GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.Restaurant) != null)
		{
			GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(global::MenuItemType.Restaurant);
		}
		if(bedroomWorkEventList.Count == 0 && GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.BedRoom) != null)
		{
			GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(global::MenuItemType.Bedroom);
		}
		if (trainingroomWorkEventList.Count == 0 && GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.TrainningRoom) != null)
		{
			GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(global::MenuItemType.TrainingRoom);
		}
		if (blacksmithWorkEventList.Count == 0 && GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.BlackSmith) != null)
		{
			GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(global::MenuItemType.Blacksmith);
		}
	}
}

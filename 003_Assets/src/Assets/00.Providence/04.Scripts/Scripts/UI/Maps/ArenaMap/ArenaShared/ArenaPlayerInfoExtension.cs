/*
 * Turns an arena player's party packet into a client Party. For each HeroList entry, the slot key
 * is kept and the instance ID is matched to a HeroInfo in the Party array and converted to
 * HeroData. The heroes count as the player's own only when the packet's user ID equals the local
 * account's.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions.PacketInfo
{
	public static class ArenaPlayerInfoExtension
	{
		public static global::Party GetFormation(this ArenaPlayerInfo playerInfo)
		{
			var heroDataDictionary = new Dictionary<int, global::HeroData>();
			var heroEntryArray = playerInfo.PartyInfo.HeroList.ToArray();

			for (var j = 0 ; j < heroEntryArray.Length; j++)
			{
				var instanceID = heroEntryArray[j].Value;
				// First throws when no HeroInfo in Party carries the instance ID that the slot
				// names.
				var heroInfo = playerInfo.Party.First(r => r.InstanceID == instanceID);
				var myHero = playerInfo.UserID == GameInstance.Instance.PlayerData.AccountData.UserID;
				var heroData = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(heroInfo,
					myHero);
				
				heroDataDictionary.Add(heroEntryArray[j].Key, heroData);
			}
			
			return new global::Party(
				playerInfo.PartyInfo.InstanceID,
				heroDataDictionary,
				playerInfo.PartyInfo.FormationSpecIndex);
		}
	}
}

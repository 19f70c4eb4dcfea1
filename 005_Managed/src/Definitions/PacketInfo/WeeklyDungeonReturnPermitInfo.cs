/*
 * Result of returning a party from a weekly dungeon: summed hero and account experience, reward
 * gold and items, the clear count and the UTC clear time.
 */
using gartaVel.Engine.Time;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : WeeklyDungeonReturnPermitPacket
	/// Direction : Server to Client
	/// </summary>
	public class WeeklyDungeonReturnPermitInfo
	{
		/// <summary>
		/// Unlike the guerrilla permit, it carries no PartyMembers list.
		/// </summary>
		public long PartyID;

		public int TotalHeroExp;
		public int TotalAccountExp;
		public int RewardGold;
        public List<ItemInfo> RewardItems;

        public int ClearCount;
        public UTCDateTime ClearedTime;
	}
}

/*
 * Weekly dungeon calls: enter, return, rebirth and reset. Enter, return and rebirth forward a
 * caller-built info object. Enter and return yield permit info objects, while rebirth and reset
 * report only completion.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
	public class WeeklyDungeon
	{
		RawClientRequestHelper client;

		public WeeklyDungeon(RawClient rawClient)
		{
			this.client = rawClient.RequestHelper;
		}

		public void Enter(WeeklyDungeonEnterInfo requestInfo, CallbackDelegate<WeeklyDungeonEnterPermitInfo> callback)
		{
			this.client.RequestWithLoading("/weeklydungeon/enter", requestInfo, callback);
		}

		public void Return(WeeklyDungeonReturnInfo requestInfo, CallbackDelegate<WeeklyDungeonReturnPermitInfo> callback)
		{
			this.client.RequestWithLoading("/weeklydungeon/return", requestInfo, callback);
		}

		public void Rebirth(WeeklyDungeonRebirthInfo requestInfo, CallbackDelegate callback)
		{
			this.client.RequestWithLoading("/weeklydungeon/rebirth", requestInfo, callback);
		}

        public void Reset(CallbackDelegate callback)
        {
            // An empty object is sent as the body, as in AttendCheck.TrySendRewardMail, because
            // this overload expects a request value.
            this.client.RequestWithLoading("/weeklydungeon/reset", new object(), callback);
        }

	}
}

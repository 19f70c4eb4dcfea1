/*
 * Changes the friend-system fields of FriendSystemData: points are added with clamping or spent
 * after a balance check. UseFriendDeleteCount spends the delete allowance but does not refill it;
 * refilling is left to FriendDeleteCountStatusUpdate.
 */
using System;

using gartaVel.Engine.Time;

using Inn.Network.API.Definitions.Exceptions;
using Inn.Network.API.Definitions.Types;

using Inn.Base.Common.Constant;


namespace Inn.Network.API.Definitions.PacketInfo {
    public static class FriendSystemDataExtension {
        public static void AddFriendShipPoint(this FriendSystemData data, int gainedFriendShipPoint) {
            data.FriendShipPoint += gainedFriendShipPoint;

            // Clamping after the add keeps a negative gain at or above 0 and caps the total, so
            // 990 plus 20 stores 1000.
            data.FriendShipPoint = Math.Max(0, data.FriendShipPoint);
            data.FriendShipPoint = Math.Min(SharedConstants.MaxFriendShipPoint, data.FriendShipPoint);
            data.FriendShipPointTimeStamp = UTCDateTime.Now;
        }

        public static void UseFriendShipPoint(this FriendSystemData data, int needFriendShipPoint) {
            // Spending exactly the balance is allowed and leaves 0.
            if (data.FriendShipPoint < needFriendShipPoint)
                throw new GameServerException(ServerFailureType.FriendShipNotEnoughPoints);

            data.FriendShipPoint -= needFriendShipPoint;
            data.FriendShipPointTimeStamp = UTCDateTime.Now;
        }

        public static void FriendDeleteCountStatusUpdate(this FriendSystemData data) {
            UTCDateTime prev = data.FriendDeleteTimeStamp;
            // The reset point is the reset hour on the day of the last refill. A refill at 15:00
            // pushes it to the next day's reset hour, and once the clock passes that point the
            // full count is restored.
            UTCDateTime dayLimit = new UTCDateTime(prev.Year, prev.Month, prev.Day, SharedConstants.FriendDeleteRemainingCountResetHours, 0, 0);

            if (dayLimit < prev)
                dayLimit = dayLimit.AddDays(1);

            if (dayLimit < UTCDateTime.Now) {
                data.FriendDeleteRemainingCount = SharedConstants.MaxFriendShipDeleteRemainingCount;
                data.FriendDeleteTimeStamp = UTCDateTime.Now;
            }
        }

        public static void UseFriendDeleteCount(this FriendSystemData data) {
            if (data.FriendDeleteRemainingCount <= 0)
                throw new GameServerException(ServerFailureType.FriendNotEnoughDeleteCount);

            --data.FriendDeleteRemainingCount;
        }
    }
}

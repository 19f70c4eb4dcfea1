/*
 * Works out the weekly arena season from an injected clock. A season starts on Sunday at
 * ArenaBeginHours and ends on Sunday at ArenaEndHours, and the hour between that end and the next
 * start counts as maintenance. The season start also serves as the season ID. Each method reads
 * the clock itself, so calls made one after another may see different times.
 */
using System;
using System.Linq;

using gartaVel.Engine;
using gartaVel.Engine.DataTypes;
using gartaVel.Engine.Extension;
using gartaVel.Engine.Time;

using Inn.Network.API;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Exceptions;
using Inn.Network.API.Definitions.Rule;
using Inn.Network.API.Definitions.Packet;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.PacketInfo.Client;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.Common;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.ItemGen;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.Arena;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.InnManagement;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.LevelEnhancement;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.ShopMercenary;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.SkillEnhancement;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.CashShop;
using Inn.Network.API.Definitions.PacketInfo.Client.Struct.Advertisement;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Types.Item;
using Inn.Network.API.Definitions.Types.ItemGen;
using Inn.Network.API.Definitions.Types.Skill;
using Inn.Network.API.Definitions.Types.AI;
using Inn.Network.API.Definitions.Types.Level;
using Inn.Network.API.Definitions.Types.Quest;
using Inn.Network.API.Definitions.Types.CashShop;

using Inn.Base.Common.Constant;
using Inn.Base.Common.Struct;
using Inn.Base.Common.Spec;

using Server.Common;
using Server.Common.Spec;
using Server.Logic;
using Server.Data;
using Server.Data.Level;
using Server.Data.Skill;
using Server.Data.Item.Recipe;
using Server.Data.Stage;
using Server.Data.Spec;



namespace Server.Logic.Arena {
        public class ArenaSeasonTime {
        /// <summary>
        /// Read anew by each method; no time is cached.
        /// </summary>
        private Func<UTCDateTime> getCurrentTime;

        public ArenaSeasonTime(Func<UTCDateTime> getCurrentTime) {
            this.getCurrentTime = getCurrentTime;
        }

        public int GetDayOfCurrentSeason(UTCDateTime datetime) {
            // Only the season start comes from the clock, and datetime is measured against it, so
            // a datetime before that start gives a count of 0 or below.
            return (datetime - GetCurrentSeasonBeginTime()).Days;
        }

        public UTCDateTime GetCurrentSeasonBeginTime() {
            UTCDateTime currentTime = getCurrentTime.Invoke();

            // Sunday is 0 in DayOfWeek, so this steps back to the Sunday of the current week;
            // ArenaBeginDayOfWeek is not consulted here.
            int offsetDayToBeginDay = -(int)currentTime.DayOfWeek;
            UTCDateTime currentSeasonBeginTime = currentTime.AddDays(offsetDayToBeginDay);
            currentSeasonBeginTime = new UTCDateTime(currentSeasonBeginTime.Year, currentSeasonBeginTime.Month, currentSeasonBeginTime.Day, SharedConstants.ArenaBeginHours, 0, 0);

            // 시즌 시작일을 계산했지만, 아직 시즌이 시작되지 않았다면 직전 시즌을 기준으로 계산한다.
            if (currentSeasonBeginTime > currentTime) {
                // At Sunday 03:00 the computed start, 06:00 the same day, is still ahead, so the
                // previous Sunday's 06:00 is used instead. On Wednesday, the same week's Sunday
                // 06:00 stands.
                currentSeasonBeginTime = currentSeasonBeginTime.AddDays(-7);
            }

            return currentSeasonBeginTime;
        }

        public UTCDateTime GetCurrentSeasonEndTime() {
            UTCDateTime currentTime = getCurrentTime.Invoke();

            int offsetDayToEndDay = -(int)currentTime.DayOfWeek;
            UTCDateTime currentSeasonEndTime = currentTime.AddDays(offsetDayToEndDay);
            currentSeasonEndTime = new UTCDateTime(currentSeasonEndTime.Year, currentSeasonEndTime.Month, currentSeasonEndTime.Day, SharedConstants.ArenaEndHours, 0, 0);

            // 종료 시간이 계산한 일시보다 빠른 경우 다음주로 간주한다.
            if (currentSeasonEndTime < currentTime) {
                // At Sunday 05:30 this week's 05:00 has passed, so the end becomes next Sunday
                // 05:00, while the start is still last week's. That hour is the maintenance
                // window.
                currentSeasonEndTime = currentSeasonEndTime.AddDays(7);
            }

            return currentSeasonEndTime;
        }

        public bool IsMaintenanceTime() {
            UTCDateTime currentTime = getCurrentTime.Invoke();

            // Min and Max keep the window valid whichever constant is larger; with 5 and 6 it
            // covers Sunday from hour 5 up to, but not including, hour 6.
            int begin = Math.Min(SharedConstants.ArenaEndHours, SharedConstants.ArenaBeginHours);
            int end = Math.Max(SharedConstants.ArenaEndHours, SharedConstants.ArenaBeginHours);
            return currentTime.DayOfWeek == SharedConstants.ArenaBeginDayOfWeek &&
                currentTime.Hour < end &&
                currentTime.Hour >= begin;
        }

        public string GetCurrentSeasonID() {
            // The 14-digit start timestamp stays the same for a whole season and changes at each
            // Sunday start.
            return GetCurrentSeasonBeginTime().ToString("yyyyMMddHHmmss");
        }
    }

}

/*
 * Describes one open guerrilla dungeon stage: its open time, how long it stays open, and an
 * X2Event flag.
 */
using gartaVel.Engine.Time;
using System;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Direction : Server to Client
    /// </summary>
    public class GuerrillaDungeonOpenInfo
    {
        public string StageSpecName;
        public UTCDateTime OpenTime;
        /// <summary>
        /// A double, so fractional minutes are allowed.
        /// </summary>
        public double DurationInMinute;
        public Boolean X2Event;
    }
}

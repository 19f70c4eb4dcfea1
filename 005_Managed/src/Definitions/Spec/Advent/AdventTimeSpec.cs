/*
 * Ties an advent index and open date text to its preparation and dungeon open times.
 */
using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.Spec
{
    public class AdventTimeSpec
    {
        public int AdventIndex;
        public string AdventOpenDate;
        public UTCDateTime AdventPrepareOpenTime;
        public UTCDateTime AdventDungeonOpenTime;
    }
}

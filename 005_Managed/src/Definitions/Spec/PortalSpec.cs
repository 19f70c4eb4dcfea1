/*
 * Per portal level: the maximum party count, five formation ids and a formation id list that
 * starts null.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    public class PortalSpec
    {
        public int Level;
        public int MaxPartyCount;

        public int NewFormationID1;
        public int NewFormationID2;
        public int NewFormationID3;
        public int NewFormationID4;
        public int NewFormationID5;
        public List<int> NewFormationIDs;
    }
}

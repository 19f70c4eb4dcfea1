/*
 * A list of experience values held as longs, created empty.
 */
using System.Collections.Generic;


namespace Inn.Network.API.Definitions.Spec
{
    public class PlayerLevelExpSpec
    {
        public List<long> ExpTable = new List<long>();
    }
}

/*
 * Maps each owner room level to its spec row. The rows are read once, at construction.
 */
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;

namespace Inn.Base.Common.Spec
{
    public class InnOwnerRoomSpecManager
    {
        private Dictionary<int, InnOwnerRoomSpec> levelToSpec = new Dictionary<int, InnOwnerRoomSpec>();

        public InnOwnerRoomSpecManager(ISpecLoader<InnOwnerRoomSpec> specLoader)
        {
            var innOwnerRoomSpecs = specLoader.GetAllSpecList();
            foreach (var spec in innOwnerRoomSpecs)
            {
                // A repeated level makes Add throw and stops construction.
                levelToSpec.Add(spec.InnOwnerRoomLevel, spec);
            }
        }

        public InnOwnerRoomSpec GetSpec(int level)
        {
            // A level with no row throws KeyNotFoundException.
            return levelToSpec[level];
        }
    }
}

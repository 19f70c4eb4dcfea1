/*
 * Loads inn management rows, sorts them by SortIndex and indexes them twice: by the pair of Class
 * and floor level type, which must be unique, and by UniqueID. Lookups by pair or by ID return
 * null when nothing matches.
 */
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;

namespace Inn.Base.Common.Spec
{
    public class InnManagementSpecManager
    {
        private List<InnManagementSpec> sortedAllSpecList;
        private Dictionary<KeyValuePair<int, LevelType>, InnManagementSpec> levelTypeMap = new Dictionary<KeyValuePair<int, LevelType>, InnManagementSpec>();
        private Dictionary<int, InnManagementSpec> idMap = new Dictionary<int, InnManagementSpec>();

        public InnManagementSpecManager(ISpecLoader<InnManagementSpec> specLoader)
        {
            this.sortedAllSpecList = specLoader.GetAllSpecList();
            // List.Sort is not stable, so rows that share a SortIndex can end up in any order.
            this.sortedAllSpecList.Sort((a, b) => { return a.SortIndex.CompareTo(b.SortIndex); });
            foreach (var spec in this.sortedAllSpecList)
            {
                var key = new KeyValuePair<int, LevelType>(spec.Class, spec.FloorLevelType);
                if (this.levelTypeMap.ContainsKey(key))
                {
                    // A second row with the same Class and floor type stops construction, and the
                    // message names both values.
                    throw new System.Exception(string.Format("duplicated key:{0}, {1}", spec.Class, spec.FloorLevelType.ToString()));
                }
                this.levelTypeMap.Add(key, spec);

                // The indexer overwrites, so a repeated UniqueID keeps the row that sorts later.
                this.idMap[spec.UniqueID] = spec;
            }
        }

        public InnManagementSpec[] GetSortedAll()
        {
            // ToArray hands out a new array on each call.
            return sortedAllSpecList.ToArray();
        }

        public InnManagementSpec TryGet(int level, LevelType floorType)
        {
            InnManagementSpec ret;
            this.levelTypeMap.TryGetValue(new KeyValuePair<int, LevelType>(level, floorType), out ret);
            return ret;
        }

        public InnManagementSpec FindByID(int id)
        {
            InnManagementSpec ret = null;
            if (this.idMap.TryGetValue(id, out ret))
            {
                return ret;
            }
            return null;
        }
    }
}

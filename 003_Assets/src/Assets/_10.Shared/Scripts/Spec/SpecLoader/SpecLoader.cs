using System.Collections.Generic;
using System.Text;
using gartaVel.Engine.Serialize;
using Inn.Base.Common.Spec;

namespace Assets._10.Shared.Scripts.Spec.SpecLoader
{
    /// <summary>
    /// A spec table: the list of its rows, read from the JSON text asset named after the table;
    /// from the patch's text assets unless ignoreAssetLoadFlag (the specs read before the patch is loaded).
    /// </summary>
    public class SpecLoader<T> : ISpecLoader<T> where T : new()
    {
        private readonly List<T> specList;

        public SpecLoader(string specName) : this(specName, false)
        {
        }

        public SpecLoader(string specName, bool ignoreAssetLoadFlag)
        {
            var file = CommonTools.TextAsset.Load(specName, !ignoreAssetLoadFlag);
            specList = JsonSerializer.Deserialize<List<T>>(Encoding.UTF8.GetString(file.bytes));
        }

        public List<T> GetAllSpecList()
        {
            return specList;
        }
    }
}

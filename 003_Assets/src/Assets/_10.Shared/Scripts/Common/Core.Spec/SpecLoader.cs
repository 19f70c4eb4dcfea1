using System.Collections.Generic;
using Inn.Base.Common.Spec;

namespace Assets._10.Shared.Scripts.Spec.SpecLoader
{
    /// <summary>
    /// A spec table: the list of its rows, read from the JSON text asset named after the table.
    /// </summary>
    public class SpecLoader<T> : ISpecLoader<T> where T : new()
    {
        private readonly List<T> specList;

        public SpecLoader(string specName)
        {
            specList = JsonSpecLoader.JsonSpecLoader.Load<List<T>>(specName);
        }

        public List<T> GetAllSpecList()
        {
            return specList;
        }
    }
}

/*
 * Supplies the full list of spec rows. T needs a parameterless constructor.
 */
using System.Collections.Generic;

namespace Inn.Base.Common.Spec
{
    public interface ISpecLoader<T> where T : new()
    {
        List<T> GetAllSpecList();
    }
}

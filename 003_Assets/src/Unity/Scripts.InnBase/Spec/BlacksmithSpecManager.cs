/*
 * Indexes blacksmith specs from an injected loader by BlacksmithLevel. A repeated level makes the
 * constructor throw on Add, and an unknown level returns null.
 */
using Inn.Base.Common.Spec;
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;

public class BlacksmithSpecManager
{
  Dictionary<int, BlacksmithSpec> specPerLevelMap = new Dictionary<int, BlacksmithSpec>();

  public BlacksmithSpecManager(ISpecLoader<BlacksmithSpec> specLoader)
  {
    var specList = specLoader.GetAllSpecList();
    foreach(var spec in specList)
    {
      specPerLevelMap.Add(spec.BlacksmithLevel, spec);
    }
  }

  public BlacksmithSpec GetSpecOfLevel(int level)
  {
    BlacksmithSpec spec;
    if(specPerLevelMap.TryGetValue(level, out spec))
    {
      return spec;
    }
    return null;
  }
}

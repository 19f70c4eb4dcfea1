/*
 * Indexes lobby specs by LobbyLevel from the injected loader. GetSpecOfLevel returns the spec for
 * a level, or null when the level has none. A repeated level makes Add throw in the constructor.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Base.Common.Spec;

public class LobbySpecManager
{
    public LobbySpecManager(ISpecLoader<LobbySpec> specLoader)
    {
        var spec = specLoader.GetAllSpecList();
        foreach (var item in spec)
        {
            specPerLevelMap.Add(item.LobbyLevel, item);
        }
    }

    private Dictionary<int, LobbySpec> specPerLevelMap = new Dictionary<int, LobbySpec>();

    public LobbySpec GetSpecOfLevel(int level)
    {
        LobbySpec spec;
        if (specPerLevelMap.TryGetValue(level, out spec))
        {
            return spec;
        }

        return null;
    }
}

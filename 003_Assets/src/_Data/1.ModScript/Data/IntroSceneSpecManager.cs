/*
 * Copies every intro scene row from the injected loader into a public list sorted by UniqueID,
 * ascending.
 */
using System.Collections.Generic;
using Inn.Base.Common.Spec;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// The scenes of the intro, in order.
/// </summary>
public class IntroSceneSpecManager
{
    public List<IntroSceneSpec> introSceneSpecList;

    public IntroSceneSpecManager(ISpecLoader<IntroSceneSpec> specLoader)
    {
        // The copy keeps the sort from reordering the loader's own list.
        introSceneSpecList = new List<IntroSceneSpec>(specLoader.GetAllSpecList());
        introSceneSpecList.Sort((x, y) => x.UniqueID.CompareTo(y.UniqueID));
    }
}

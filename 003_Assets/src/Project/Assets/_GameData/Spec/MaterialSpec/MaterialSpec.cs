/*
 * Two plain row types: MaterialSpec pairs a unique name with a location string, and TextureSpec
 * holds per-language names for a unique name.
 */
using UnityEngine;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class MaterialSpec
{
    public string UniqueName;
    public string Location;
}

public class TextureSpec
{
    public string UniqueName;
    public string Korean;
    public string Chinese;
    public string English;
    public string Japanese;
}

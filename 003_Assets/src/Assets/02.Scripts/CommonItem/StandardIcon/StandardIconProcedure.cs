using UnityEngine;

public static class StandardIconProcedure
{
    // Puts a new icon of the prefab under the parent, at the parent's place and scale.
    public static T CreateUnder<T>(GameObject parent, string prefabPath) where T : Component
    {
        var icon = CommonProcedure.CreateInstanceUnder<T>(parent, prefabPath);
        if (icon == null)
            return null;

        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = Vector3.zero;
        return icon;
    }
}

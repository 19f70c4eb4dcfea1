/*
 * Reserve appends reserveSize default values, so the list's Count grows by that many. SetParent
 * forwards to CommonProcedure.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extension
{
    public static void Reserve<T>(this List<T> list, int reserveSize)
    {
        for (int i = 0; i < reserveSize; ++i)
        {
            list.Add(default(T));
        }
    }

    // Puts child under this object (see CommonProcedure.SetParent).
    public static void SetParent(this GameObject parent, GameObject child)
    {
        CommonProcedure.SetParent(parent, child);
    }
}

using System.Collections.Generic;

public static class Extension
{
    public static void Reserve<T>(this List<T> list, int reserveSize)
    {
        for (int i = 0; i < reserveSize; ++i)
        {
            list.Add(default(T));
        }
    }
}

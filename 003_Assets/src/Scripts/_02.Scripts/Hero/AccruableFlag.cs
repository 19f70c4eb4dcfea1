using System.Collections.Generic;

/// <summary>
/// Bit flags that count how many times each bit is on: a bit stays on until it is turned off as often as it was turned on.
/// T names the flag enum; the bits come as ints.
/// </summary>
public class AccruableFlag<T>
{
    private Dictionary<int, int> counts = new Dictionary<int, int>();

    private IEnumerable<int> Bits(int flags)
    {
        for (int bit = 1; bit != 0 && bit <= flags; bit <<= 1)
        {
            if ((flags & bit) != 0)
            {
                yield return bit;
            }
        }
    }

    private bool IsBitOn(int bit)
    {
        int count;
        return counts.TryGetValue(bit, out count) && count > 0;
    }

    public void On(int flags)
    {
        foreach (int bit in Bits(flags))
        {
            int count;
            counts.TryGetValue(bit, out count);
            counts[bit] = count + 1;
        }
    }

    public void Off(int flags)
    {
        foreach (int bit in Bits(flags))
        {
            int count;
            if (counts.TryGetValue(bit, out count) && count > 0)
            {
                counts[bit] = count - 1;
            }
        }
    }

    /// <summary>
    /// All the bits of flags are on
    /// </summary>
    public bool Is(int flags)
    {
        if (flags == 0)
        {
            return false;
        }

        foreach (int bit in Bits(flags))
        {
            if (!IsBitOn(bit))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Any bit of flags is on
    /// </summary>
    public bool Or(int flags)
    {
        foreach (int bit in Bits(flags))
        {
            if (IsBitOn(bit))
            {
                return true;
            }
        }

        return false;
    }
}

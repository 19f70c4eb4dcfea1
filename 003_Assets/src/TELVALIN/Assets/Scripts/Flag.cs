using System;

/// <summary>
/// Bit flags of an enum.
/// </summary>
public class Flag<T> where T : struct, IConvertible
{
    private long value;

    private static long ToBits(T flag)
    {
        return flag.ToInt64(null);
    }

    public void On(T flag)
    {
        value |= ToBits(flag);
    }

    public void Off(T flag)
    {
        value &= ~ToBits(flag);
    }

    /// <summary>
    /// All the bits of flag are on
    /// </summary>
    public bool Is(T flag)
    {
        long bits = ToBits(flag);
        return bits != 0 && (value & bits) == bits;
    }

    /// <summary>
    /// Any bit of flag is on
    /// </summary>
    public bool Or(T flag)
    {
        return (value & ToBits(flag)) != 0;
    }
}

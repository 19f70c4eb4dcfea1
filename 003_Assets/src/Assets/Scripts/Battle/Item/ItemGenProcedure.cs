/// <summary>
/// 아이템 생성 및 강화.
/// </summary>
public class ItemGenProcedure
{
    /// <summary>
    /// Treats Values as key entries set every 5 levels and interpolates linearly between
    /// neighbours; for example, Values {10, 20} at level 3 gives findIndex 0, t 3, (20 - 10) * 3 *
    /// 0.2 + 10 = 16.
    /// </summary>
    public static short FindValue5Lv(short[] Values, int level)
    {
        int findIndex = (int)(level * 0.2f);
        int t = level % 5;
        // Clamping at the last key level keeps findIndex + 1 within the array.
        if (level >= (Values.Length - 1) * 5)
            return Values[Values.Length - 1];
        else if (level <= 0)
            return Values[0];
        else
        {
            //5단씩 끊어서 값을 찾아온다.
            short prevValue = Values[findIndex];
            short nextValue = Values[findIndex + 1];
            float retValue = (nextValue - prevValue) * t * 0.2f + prevValue;
            // The cast truncates toward zero, dropping the fraction.
            return (short)retValue;
        }
    }

    /// <summary>
    /// Same 5-level interpolation as the short overload, for int tables.
    /// </summary>
    public static int FindValue5Lv(int[] Values, int level)
    {
        int findIndex = (int)(level * 0.2f);
        int t = level % 5;
        if (level >= (Values.Length - 1) * 5)
            return Values[Values.Length - 1];
        else if (level <= 0)
            return Values[0];
        else
        {
            //5단씩 끊어서 값을 찾아온다.
            int prevValue = Values[findIndex];
            int nextValue = Values[findIndex + 1];
            float retValue = (nextValue - prevValue) * t * 0.2f + prevValue ;
            return (int)retValue;
        }
    }

    public static int FindValue2Lv(int[] Values, int level)
    {
        if (level <= 0)
            return Values[0];
        else if (level >= 25)
            return Values[1];
        else
        {
            // Interpolates over levels 0 to 25, since 0.04 is 1/25; Values {0, 100} at level 10
            // gives 40.
            float retValue = (Values[1] - Values[0]) * level * 0.04f + Values[0];
            return (int)retValue;
        }
    }

    public static int FindValue100Lv(int maxValue, float level)
    {
        // Level acts as a percentage: maxValue 200 at level 50 gives 100, truncated.
        return (int)(maxValue * level / 100f); 
    }
}

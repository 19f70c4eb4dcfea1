/*
 * Collects named stopwatch timings in a static map and logs them with their total and the three
 * slowest. Each Start labels a new measurement "[n]: " and restarts the shared stopwatch; Stop
 * stores its elapsed seconds under that label. Calls must alternate Start then Stop, because a
 * single stopwatch and label are shared.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;

public static class TimerTool
{
    private static Dictionary<string, double> resultMap = new Dictionary<string, double>();
    private static Stopwatch stopWatch = new Stopwatch();
    private static string curKey = string.Empty;
    private static int intKey = 0;

    public static void Start()
    {
        StackFrame frame = new StackFrame(1, true);

        intKey++;

        curKey = "[" + intKey
            + "]: ";

        stopWatch.Reset();
        stopWatch.Start();
    }

    public static void Stop()
    {
        stopWatch.Stop();

        double elapsedSeconds = stopWatch.Elapsed.TotalSeconds;
        // Dictionary.Add throws ArgumentException if Stop runs twice without a Start in between,
        // because the label repeats.
        resultMap.Add(curKey, elapsedSeconds);
    }

    public static void Reset()
    {
        resultMap.Clear();
        curKey = string.Empty;
        intKey = 0;
    }

    public static void PrintResult()
    {
        double total = 0;
        double rank1 = 0;
        double rank2 = 0;
        double rank3 = 0;

        string rank1Msg = string.Empty, rank2Msg = string.Empty, rank3Msg = string.Empty;
        StringBuilder sb = new StringBuilder();

        foreach (KeyValuePair<string, double> pair in resultMap)
        {
            sb.Append(pair.Key);
            sb.AppendFormat("{0:000.00000}", pair.Value);
            sb.AppendLine();

            total += pair.Value;

            // A running top three with ties favouring the higher rank. Values 0.3, 0.5, 0.4 end as
            // 0.5, 0.4, 0.3, and with fewer than three entries the unused ranks print an empty
            // label and 0.
            if (rank1 <= pair.Value)
            {
                rank3 = rank2;
                rank3Msg = rank2Msg;
                rank2 = rank1;
                rank2Msg = rank1Msg;
                rank1 = pair.Value;
                rank1Msg = pair.Key;
            }
            else if (rank2 <= pair.Value)
            {
                rank3 = rank2;
                rank3Msg = rank2Msg;
                rank2 = pair.Value;
                rank2Msg = pair.Key;
            }
            else if (rank3 <= pair.Value)
            {
                rank3 = pair.Value;
                rank3Msg = pair.Key;
            }
        }

        sb.AppendLine();
        sb.Append("Total : ");
        sb.Append(total);
        sb.AppendLine();

        sb.AppendFormat("Rank1: {0}, {1}", rank1Msg, rank1);
        sb.AppendLine();
        sb.AppendFormat("Rank2: {0}, {1}", rank2Msg, rank2);
        sb.AppendLine();
        sb.AppendFormat("Rank3: {0}, {1}", rank3Msg, rank3);
        sb.AppendLine();

        UnityEngine.Debug.Log(sb.ToString());
    }
}

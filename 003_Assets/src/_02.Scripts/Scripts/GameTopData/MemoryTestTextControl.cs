/*
 * Reads the Profiler's allocated, reserved and unused-reserved memory totals in megabytes and
 * formats them into the Text that MemoryTest shows. Each ResetHeroCount call takes a new reading
 * and computes the change from both the previous reading and the baseline taken in the
 * constructor. It then rebuilds Text from these figures.
 */
using System.Text;
using UnityEngine;

public class MemoryTestTextControl
{
    /// <summary>
    /// Baseline readings from construction, used for the increase figures.
    /// </summary>
    private float memoryAllocatedInit;
    private float memoryReservedInit;
    private float memoryUnusedInit;

    private float memoryAllocated;
    private float memoryReserved;
    private float memoryUnused;

    /// <summary>
    /// Difference from the previous reading. On the first call the previous values are still 0, so
    /// the change equals the reading itself.
    /// </summary>
    private float changedMemoryAllocated;
    private float changedMemoryReserved;
    private float changedMemoryUnused;

    private float memoryAllocatedIncreased;
    private float memoryReservedIncreased;
    private float memoryUnusedIncreased;

    public string Text { get; private set; }

    public MemoryTestTextControl()
    {
        // Dividing by 1024 twice turns bytes into megabytes; for example, 52428800 bytes becomes
        // 50.
        memoryAllocatedInit = Profiler.GetTotalAllocatedMemory() / 1024f / 1024f;
        memoryReservedInit = Profiler.GetTotalReservedMemory() / 1024f / 1024f;
        memoryUnusedInit = Profiler.GetTotalUnusedReservedMemory() / 1024f / 1024f;
    }

    public void ResetHeroCount(int heroCount)
    {
        CheckMemoryUsage();

        StringBuilder sb = new StringBuilder();

        #region Format
        string heroCountFormat = "HeroCount : {0}";

        // The "0,0.00" format groups thousands, keeps two decimals and shows at least two integer
        // digits, so 1234.5 appears as "1,234.50" and 5.3 as "05.30"; the separators follow the
        // current culture.
        string memUsageFormat = "Mem     : [A({0:0,0.00}) | R({1:0,0.00}) | U({2:0,0.00})]";
        // "{00:" refers to argument 0, the same as "{0:".
        string changedMemUsageFormat = "Change  : [A({00:0,0.00}) | R({1:0,0.00}) | U({2:0,0.00})]";

        string memUsageFormat2 = "Mem Init: [A({0:0,0.00}) | R({1:0,0.00}) | U({2:0,0.00})]";
        string memUsageFormat3 = "Mem Inc : [A({00:0,0.00}) | R({1:0,0.00}) | U({2:0,0.00})]";
        #endregion

        sb.AppendFormat(heroCountFormat, heroCount);
        sb.AppendLine();

        sb.AppendFormat(memUsageFormat, memoryAllocated, memoryReserved, memoryUnused);
        sb.AppendLine();
        sb.AppendFormat(changedMemUsageFormat, changedMemoryAllocated, changedMemoryReserved, changedMemoryUnused);
        sb.AppendLine();

        sb.AppendFormat(memUsageFormat2, memoryAllocatedInit, memoryReservedInit, memoryUnusedInit);
        sb.AppendLine();
        sb.AppendFormat(memUsageFormat3, memoryAllocatedIncreased, memoryReservedIncreased, memoryUnusedIncreased);

        Text = sb.ToString();
    }

    private void CheckMemoryUsage()
    {
        float prevMemoryAllocated = memoryAllocated;
        float prevMemoryReserved = memoryReserved;
        float prevMemoryUnused = memoryUnused;

        memoryAllocated = Profiler.GetTotalAllocatedMemory() / 1024f / 1024f;
        memoryReserved = Profiler.GetTotalReservedMemory() / 1024f / 1024f;
        memoryUnused = Profiler.GetTotalUnusedReservedMemory() / 1024f / 1024f;

        changedMemoryAllocated = memoryAllocated - prevMemoryAllocated;
        changedMemoryReserved = memoryReserved - prevMemoryReserved;
        changedMemoryUnused = memoryUnused - prevMemoryUnused;

        memoryAllocatedIncreased = memoryAllocated - memoryAllocatedInit;
        memoryReservedIncreased = memoryReserved - memoryReservedInit;
        memoryUnusedIncreased = memoryUnused - memoryUnusedInit;
    }
}

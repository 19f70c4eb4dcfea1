/*
 * Logs Unity and managed memory figures on a repeating coroutine, and offers manual triggers for
 * asset unloading and garbage collection. The coroutine runs on the shared GameInstance, and its
 * handle is kept so that a restart or a stop can cancel the running loop, which never ends by
 * itself.
 */
using UnityEngine;
using System.Collections;
using System;

public class MemoryProfiler
{
    Coroutine printMemoryUsageCoroutine;
    const float printPeriod = 5.0f;

    public void PrintMemoryUsage()
    {
        // Cancelling any earlier loop first keeps a single logger running, so repeated calls do
        // not stack duplicate output.
        StopPrintMemoryUsage();
        printMemoryUsageCoroutine = GameInstance.Instance.StartCoroutine(PrintMemoryUsageCoroutine());
    }

    public void StopPrintMemoryUsage()
    {
        if (printMemoryUsageCoroutine != null)
            GameInstance.Instance.StopCoroutine(printMemoryUsageCoroutine);
        printMemoryUsageCoroutine = null;
    }

    IEnumerator PrintMemoryUsageCoroutine()
    {
        while (true)
        {
            // Byte counts are divided by 1024 twice to give MiB, so 52428800 bytes logs as 50.00.
            float memoryAllocated = (float)UnityEngine.Profiler.GetTotalAllocatedMemory() / 1024f / 1024f;
            float memoryReserved = (float)UnityEngine.Profiler.GetTotalReservedMemory() / 1024f / 1024f;
            float memoryUnused = (float)UnityEngine.Profiler.GetTotalUnusedReservedMemory() / 1024f / 1024f;
            float monoHeapSize = (float)UnityEngine.Profiler.GetMonoHeapSize() / 1024f / 1024f;
            float monoUsedSize = (float)UnityEngine.Profiler.GetMonoUsedSize() / 1024f / 1024f;
            // Passing true lets the runtime collect garbage before reading, so each sample also
            // triggers a collection.
            float GCTotalMemory = (float)GC.GetTotalMemory(true) / 1024 / 1024;
            float usedHeapSize = (float)UnityEngine.Profiler.usedHeapSize / 1024f / 1024f;

            UnityEngine.Debug.Log("mA : " + memoryAllocated.ToString("0.00") + ", mR : " +
                memoryReserved.ToString("0.00") + ", monoHeap : " +
                monoHeapSize.ToString("0.00") + ", monoUsed : " +
                monoUsedSize.ToString("0.00") + ", GCT : " +
                GCTotalMemory.ToString("0.00") + ", usedHeap : " +
                usedHeapSize.ToString("0.00"));

            yield return new WaitForSeconds(printPeriod);
        }
    }

    public void TryReleaseAssets()
    {
        UnityEngine.Debug.Log("Unload Unused Assets!");
        Resources.UnloadUnusedAssets();
    }

    public void TryReleaseMemory()
    {
        UnityEngine.Debug.Log("GC Collect!");
        System.GC.Collect();
    }
}

/*
 * Times a code region from construction until Dispose, then adds the elapsed milliseconds under
 * its key to an accumulator, either the default one or one passed in. Wrapping a region in a using
 * block records its duration.
 */
using System;
using System.Diagnostics;

namespace gartaVel.Engine.Profiling
{
    public class ProfileSection : IDisposable
    {
        private Stopwatch stopWatch;

        public ProfileAccumulator ProfileAccumulator
        {
            get;
            private set;
        }

        public string Key
        {
            get;
            private set;
        }

        public float TotalMilliseconds
        {
            get
            {
                // While running this value keeps growing; after Dispose stops the stopwatch it
                // stays fixed.
                return (float)stopWatch.Elapsed.TotalMilliseconds;
            }
        }

        public ProfileSection(string key)
        {
            Key = key;
            stopWatch = Stopwatch.StartNew();
            // Sections created without an accumulator all report into the shared default.
            ProfileAccumulator = ProfileAccumulator.Default;
        }

        public ProfileSection(string key, ProfileAccumulator profileAccumulator)
        {
            Key = key;
            stopWatch = Stopwatch.StartNew();
            ProfileAccumulator = profileAccumulator;
        }

        public void Dispose()
        {
            stopWatch.Stop();
            // Each call to Dispose adds the stopped duration again, so disposing twice counts it
            // twice.
            ProfileAccumulator.Accumulate(Key, TotalMilliseconds);
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Keeps one ProfileAccumulator per name, creating it on first request so that later lookups for
 * that name return the same instance.
 */
using System.Collections.Generic;

namespace gartaVel.Engine.Profiling
{
    public class ProfileAccumulatorHolder
    {
        private readonly Dictionary<string, ProfileAccumulator> holder = new Dictionary<string, ProfileAccumulator>();

        public ProfileAccumulator GetProfileAccumulator(string accumulatorName)
        {
            // Serializes lookups so that two threads asking for a new name cannot both create an
            // accumulator and call Add, which throws on a duplicate key.
            lock (this)
            {
                holder.TryGetValue(accumulatorName, out ProfileAccumulator accum);

                if (accum == null)
                {
                    accum = new ProfileAccumulator(accumulatorName);
                    holder.Add(accumulatorName, accum);
                    holder.TryGetValue(accumulatorName, out accum);
                }

                return accum;
            }
        }
    }
}

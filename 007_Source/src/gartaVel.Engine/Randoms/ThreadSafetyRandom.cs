/*
 * A Random subclass in which every overridden draw runs under a lock on the instance, so calls
 * from different threads are serialized and cannot run inside the generator state at the same
 * time.
 */
using System;

namespace gartaVel.Engine.Randoms
{
    public class ThreadSafetyRandom : Random
    {
        public ThreadSafetyRandom()
        { }

        public ThreadSafetyRandom(int seed) : base(seed)
        { }

        public override int Next()
        {
            lock(this)
            {
                return base.Next();
            }
        }

        public override int Next(int maxValue)
        {
            lock(this)
            {
                return base.Next(maxValue);
            }
        }

        public override int Next(int minValue, int maxValue)
        {
            lock(this)
            {
                return base.Next(minValue, maxValue);
            }
        }

        public override void NextBytes(byte[] buffer)
        {
            lock(this)
            {
                base.NextBytes(buffer);
            }
        }

        public override double NextDouble()
        {
            lock(this)
            {
                return base.NextDouble();
            }
        }

        /// <summary>
        /// C# locks are re-entrant, so if a base method called while a lock is held reaches this
        /// override, the same thread takes the lock again without deadlocking.
        /// </summary>
        protected override double Sample()
        {
            lock(this)
            {
                return base.Sample();
            }
        }
    }
}

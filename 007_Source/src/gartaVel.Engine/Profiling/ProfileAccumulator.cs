/*
 * Adds up the milliseconds of profiling sections under each key. CreateProfileSection gives a
 * section this accumulator and its key, and Accumulate adds to a Table that is created the first
 * time a key is seen. GetResult reads the totals and Clear empties them, each under a lock on the
 * accumulator itself.
 */
using System.Collections.Generic;
using System.Linq;

namespace gartaVel.Engine.Profiling
{
    /// <summary>
    /// Sums the milliseconds of profile sections under their keys.
    /// </summary>
    public class ProfileAccumulator
    {
        public class Table
        {
            public string Key { get; private set; }
            public float Total { get; internal set; }

            internal Table(string key)
            {
                Key = key;
            }
        }

        /// <summary>
        /// A shared accumulator for callers that don't need their own.
        /// </summary>
        public static readonly ProfileAccumulator Default = new ProfileAccumulator("Default");

        private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();

        public string Name { get; private set; }

        public ProfileAccumulator(string name)
        {
            Name = name;
        }

        public ProfileSection CreateProfileSection(string key)
        {
            return new ProfileSection(key, this);
        }

        public void Accumulate(string key, float milliseconds)
        {
            lock (this)
            {
                Table table;
                if (!tables.TryGetValue(key, out table))
                {
                    table = new Table(key);
                    tables.Add(key, table);
                }
                // Totals only grow until Clear; for example, 2.5 and then 1.5 under one key give
                // 4.
                table.Total += milliseconds;
            }
        }

        public Table[] GetResult()
        {
            lock (this)
            {
                // The array holds the same Table objects, so later Accumulate calls also change
                // totals the caller already has.
                return tables.Values.ToArray();
            }
        }

        public void Clear()
        {
            lock (this)
            {
                // Tables the caller already holds keep their totals but are no longer updated.
                tables.Clear();
            }
        }
    }
}

/*
 * Keeps items and weights in parallel lists with a running total, and picks one by drawing a
 * number below the total and walking the weights.
 */
using System;
using System.Collections.Generic;

namespace gartaVel.Engine.Gacha
{
    /// <summary>
    /// Items with weights; picks one at random, each in proportion to its weight.
    /// </summary>
    public class GachaTable<T> : IGachaTable<T>
    {
        private readonly Random random;
        private readonly List<T> items = new List<T>();
        private readonly List<int> frequencies = new List<int>();
        private int totalFrequency;

        public GachaTable(Random random)
        {
            this.random = random;
        }

        public bool IsEmpty
        {
            get { return totalFrequency <= 0; }
        }

        public void AddItem(T item, int frequency)
        {
            items.Add(item);
            frequencies.Add(frequency);
            totalFrequency += frequency;
        }

        public List<T> GetItemList()
        {
            return new List<T>(items);
        }

        public T SelectRandomItem()
        {
            // Weights [3, 1] give a total of 4 and draws 0 to 3: draws 0, 1 and 2 pick the first
            // item, draw 3 the second, so 3 in 4 against 1 in 4.
            int pick = random.Next(totalFrequency);
            for (int i = 0; i < items.Count; ++i)
            {
                pick -= frequencies[i];
                if (pick < 0)
                    return items[i];
            }
            // Reached when the table has no items or all weights are zero.
            throw new InvalidOperationException("GachaTable is empty");
        }
    }
}

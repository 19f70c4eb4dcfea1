/*
 * Exercises an accumulator end to end: timing a section, finding its result row by key, adding a
 * value by hand and clearing.
 */
using NUnit.Framework;
using System.Linq;
using System.Threading;
using gartaVel.Engine.Profiling;

namespace gartaVel.Engine.Testing
{
    [TestFixture]
    public class ProfileAccumulatorTest
    {
        [Test]
        public void ProfileAccumulator()
        {
            ProfileAccumulator accum = new ProfileAccumulator("TestAccumulator");
            Assert.AreEqual(accum.Name, "TestAccumulator");

            // The section starts timing here, and its Dispose reports the elapsed time to this
            // accumulator.
            ProfileSection testProfileSection = accum.CreateProfileSection("TestProfileSection");
            Thread.Sleep(10);
            testProfileSection.Dispose();

            var accumResult = accum.GetResult();
            var table = accumResult.First(r => r.Key == testProfileSection.Key);

            Assert.NotNull(table);
            // Exact equality holds because the same float that Dispose recorded is read back.
            Assert.AreEqual(table.Total, testProfileSection.TotalMilliseconds);

            accum.Accumulate(testProfileSection.Key, testProfileSection.TotalMilliseconds);
            // The row was fetched earlier, so this expects GetResult to return live row objects
            // that reflect later accumulation rather than copies.
            Assert.AreEqual(table.Total, testProfileSection.TotalMilliseconds * 2);

            accum.Clear();
            // After Clear no rows remain, not even for keys recorded earlier.
            Assert.AreEqual(accum.GetResult().Length, 0);
        }
    }
}

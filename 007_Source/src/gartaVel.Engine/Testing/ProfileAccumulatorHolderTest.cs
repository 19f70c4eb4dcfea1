/*
 * Checks that the holder creates an accumulator with the requested name and returns that same
 * instance when the name is asked for again.
 */
using NUnit.Framework;
using gartaVel.Engine.Profiling;

namespace gartaVel.Engine.Testing
{
    [TestFixture]
    public class ProfileAccumulatorHolderTest
    {
        [Test]
        public void ProfileAccumulatorHolder()
        {
            ProfileAccumulatorHolder holder = new ProfileAccumulatorHolder();

            ProfileAccumulator accum0 = holder.GetProfileAccumulator("TestAccumulatorName");
            Assert.AreEqual(accum0.Name, "TestAccumulatorName");

            ProfileAccumulator accum1 = holder.GetProfileAccumulator("TestAccumulatorName");
            // AreSame checks reference identity, which is the caching guarantee.
            Assert.AreSame(accum0, accum1);
        }
    }
}

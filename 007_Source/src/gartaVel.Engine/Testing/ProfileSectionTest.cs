/*
 * Checks a section's key, its accumulator and its time frozen after Dispose, and that sections
 * built without an accumulator use the default one.
 */
using NUnit.Framework;
using System.Threading;
using gartaVel.Engine.Profiling;

namespace gartaVel.Engine.Testing
{
    [TestFixture]
    public class ProfileSectionTest
    {
        [Test]
        public void ProfileSection()
        {
            var profileAccumulator = new ProfileAccumulator("TestProfileAccumulator");

            var profileSection = new ProfileSection("ProfileSectionTest", profileAccumulator);
            Assert.AreEqual(profileSection.Key, "ProfileSectionTest");
            Assert.AreSame(profileSection.ProfileAccumulator, profileAccumulator);
            Thread.Sleep(10);
            profileSection.Dispose();
            // Read after Dispose, so it should equal every later read.
            var totalMil = profileSection.TotalMilliseconds;

            // After sleeping 10 ms the elapsed time is expected to be strictly more than 10.
            Assert.Greater(profileSection.TotalMilliseconds, 10);
            Assert.AreEqual(profileSection.TotalMilliseconds, totalMil);

            var profileSection2 = new ProfileSection("ProfileSectionTest2");
            Assert.AreSame(profileSection2.ProfileAccumulator, ProfileAccumulator.Default);
            Assert.AreEqual(profileSection2.Key, "ProfileSectionTest2");
            // Creating a second section must leave the first section's stopped time unchanged.
            Assert.AreEqual(totalMil, profileSection.TotalMilliseconds);
        }
    }
}

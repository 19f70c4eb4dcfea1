using System.Linq;
using GameServer;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The account's mascot from the library's profile tab: a hired hero's face, found by its set and grade.</summary>
    [TestFixture]
    public class MascotTest
    {
        // A new player's summoned hero is the mascot window's face: its own (its set and grade), not the innkeeper's.
        [Test]
        public void ASummonedHerosMascotFaceIsItsOwn()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Library"));
                Assert.IsTrue(game.Tap("ChangeIconButton"));
                // The face is reached through dynamic members found by name, so renaming any of
                // them fails only at run time.
                dynamic face = game.Find("MascotHolders/0/StandardIcon(Clone)").GetComponent("StandardIconHandler").HeroIconControl.TargetHeroData.HeroSpec;
                // The account holds one hero, so the face must be that hero's.
                Assert.AreEqual(account.Info.HeroInventory.Values.Single().UniqueName, (string)face.UniqueName);
                Assert.That(game.Labels(), Has.Member("WinPopupAccountMascotSelection(Clone): LevelLabel: Lv1"), "not the innkeeper's Lv.MAX");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}

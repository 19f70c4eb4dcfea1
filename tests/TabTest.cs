/*
 * Opens two tabbed windows after a new user's start, picks a tab in each, and checks by their
 * labels that only that tab's content is shown.
 */
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>A tabbed window shows its chosen tab's layer alone.</summary>
    [TestFixture]
    public class TabTest
    {
        [Test]
        public void TheShopsGemsTabAndTheLibrarysProfileTabShowTheirOwnLabelsAlone()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewUser.Start(game, s);
                Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
                Assert.IsTrue(game.Tap("MenuItem_CashShop"));
                Assert.IsTrue(game.Tap("TabList/1"));
                Assert.That(game.Labels(), Has.Member("WinCashShop(Clone): ItemNameLabel: 550 gems, doubled on the first purchase"));
                // The gacha and gold items' names must be absent while the gem tab is chosen.
                Assert.That(game.Labels(), Has.None.EqualTo("WinCashShop(Clone): ItemNameLabel: Hero summon").And.None.EqualTo("WinCashShop(Clone): ItemNameLabel: 1000 gold"));
                Assert.IsTrue(game.Tap("TabController/CloseButton"));

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Library"));
                Assert.IsTrue(game.Tap("TabList/2"));
                // Tab 2 is chosen before tab 0, so tab 0's view is checked after a switch rather
                // than as the window opens.
                Assert.IsTrue(game.Tap("TabList/0"));
                Assert.That(game.Labels(), Has.Member("WinInnManagement(Clone): UserName: Innkeeper"));
                Assert.That(game.Labels(), Has.None.Contains("ReinforceUINameLabel").And.None.EqualTo("WinInnManagement(Clone): StartReinforceButtonText: Reinforce"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}

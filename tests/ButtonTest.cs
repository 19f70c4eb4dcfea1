using System.Linq;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The buttons that the windows' scripts handle: the blacksmith's tab groups.</summary>
    [TestFixture]
    public class ButtonTest
    {
        private static string[] Tabs(IsolatedGame game)
        {
            return game.Labels().Where(l => l.StartsWith("WinBlacksmith(Clone): TabNameLabel: ")).ToArray();
        }

        [Test]
        public void TheBlacksmithShowsItsFirstFourTabsThenTheOtherThreeAfterMoreAndBack()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewUser.Start(game, s);
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Blacksmith"));
                string[] first = { "Disassemble", "Reinforce", "Evolve", "More" };
                Assert.AreEqual(first.Select(t => "WinBlacksmith(Clone): TabNameLabel: " + t), Tabs(game));

                Assert.IsTrue(game.Tap("TabList/3"));
                Assert.AreEqual(new[] { "Modify", "Reclassify", "Back" }.Select(t => "WinBlacksmith(Clone): TabNameLabel: " + t), Tabs(game));
                Assert.That(game.Labels(), Has.Member("WinBlacksmith(Clone): WorkTableTitleLabel: Class 1 workbench 1"), "the Modify tab's layer");

                Assert.IsTrue(game.Tap("TabList/7"));
                Assert.AreEqual(first.Select(t => "WinBlacksmith(Clone): TabNameLabel: " + t), Tabs(game));
                Assert.That(game.Labels(), Has.Member("WinBlacksmith(Clone): DisassembleButtonText: Disassemble").And.None.Contains("WorkTableTitleLabel"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}

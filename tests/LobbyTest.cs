using System;
using System.IO;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The lobby from the start: the bottom menu, the inn menu's buttons, options, stamina, touch events, auto earning.</summary>
    [TestFixture]
    public class LobbyTest
    {
        // A new user's start, up to the main UI with the attendance calendar closed.
        private static void StartAsNewUser(IsolatedGame game)
        {
            game.Tap("TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OkButton");
            game.Type("NameInput", "Innkeeper");
            Assert.IsTrue(game.Tap("CloseButton"), "the attendance calendar over the main UI");
        }

        // What the game prints (its log, with the stack of an exception) while the action runs.
        private static string LogOf(Action action)
        {
            TextWriter stdout = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(stdout);
            }
            return log.ToString();
        }

        [Test]
        public void TheBottomMenuOpensACategoryAndItsItemCallsItsAction()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAsNewUser(game);
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "Title: DisplayNameLabel: Inn", "Title: DisplayNameLabel: Heroes",
                    "Title: DisplayNameLabel: Quests", "Title: DisplayNameLabel: [B9B9B9FF]Guild[-]", "Title: DisplayNameLabel: Shop" }));
                Assert.That(game.Labels(), Has.No.Member("Title: DisplayNameLabel: Inn management"), "the items show when their category opens");

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.That(game.Labels(), Has.Member("Title: DisplayNameLabel: Inn management"));
                // a new inn has no blacksmith yet: its item waits for the floor
                Assert.That(game.Labels(), Has.No.Member("Title: DisplayNameLabel: Blacksmith"));

                // The inn management window is the inn's (InnTest); here it is enough that the item's action opens it.
                Assert.IsTrue(game.Tap("MenuItem_Library"));
                Assert.That(game.Labels(), Has.Member("WinInnManagement(Clone): TabNameLabel: Reinforce"));
            }
        }

        [Test]
        public void TheGuildCategoryIsNotOpenAndTheShopsCategoryShowsBothShops()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAsNewUser(game);
                game.Tap("MenuCategory_Guild");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The guild is not open yet."));
                game.Tap("OkButton");

                game.Tap("MenuCategory_CashShop");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "Title: DisplayNameLabel: Cash Shop", "Title: DisplayNameLabel: Honor Shop" }));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheInnMenuOpensTheAttendanceCalendar()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAsNewUser(game);
                Assert.IsTrue(game.Tap("MenuButton"));
                Assert.IsTrue(game.Tap("AttendCheckButton"));
                Assert.That(game.Labels(), Has.Member("WinAttendCalendar(Clone): BonusLabel: Log in every day to collect the rewards."));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}

using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The title and the account: log in, the user name, the language, linking, the account's details and reset.</summary>
    [TestFixture]
    public class TitleTest
    {
        /// <summary>A new guest account of that name, at the main UI with the day's attendance calendar closed.</summary>
        public static void NewAccount(IsolatedGame game, string name)
        {
            Assert.IsTrue(game.Tap("TouchTheScreenTexture"));
            Assert.IsTrue(game.Tap("GuestButton"));
            Assert.IsTrue(game.Tap("OkButton"));
            Assert.IsTrue(game.Type("NameInput", name));
            // The loading may outlast the host's wait: the calendar is waited for.
            for (int i = 0; i < 100 && !game.Tap("CloseButton"); ++i)
            {
                game.Wait(30);
                System.Threading.Thread.Sleep(20);
            }
            Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: " + name));
            Assert.That(game.Labels(), Has.No.Member("WinAttendCalendar(Clone): DayLabel: 1"));
        }
    }
}

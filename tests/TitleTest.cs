/*
 * Drives the title screen and the account flows through IsolatedGame, which taps objects by name,
 * types into inputs and reads the visible labels as "Window: Label: text" strings. ServerStandIn
 * holds the accounts that each test checks at the end. A second IsolatedGame built from the first
 * stands for the next start on the same device, so whatever the first one stored carries over to
 * it. NewAccount creates a guest account and waits for the main UI. OpenRename and Refused build
 * on the windows that NewAccount or the title leaves open.
 */
using System.Linq;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The title and the account: log in, the user name, the language, linking, the account's details and reset.</summary>
    [TestFixture]
    public class TitleTest
    {
        /// <summary>
        /// Prefix of every label in the account-creation window. The checks compare it verbatim, so
        /// it must keep exactly this spelling and case.
        /// </summary>
        private const string CreateWindow = "WinCreateACcount(Clone): ";

        [Test]
        public void TheSecondStartLogsInAsTheSameAccount()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewAccount(game, "Innkeeper");
                // Built from the first game, this instance is the next start on the same device,
                // and it should log in to the stored account instead of asking for a name.
                using (var again = new IsolatedGame(game))
                {
                    Assert.IsTrue(again.Tap("TouchTheScreenTexture"));
                    // The login does not finish within the tap, so the loop polls the labels up to
                    // 100 rounds with Wait(30) each and stops as soon as the name appears. If it
                    // never appears, the next assert reports it.
                    for (int i = 0; i < 100 && !again.Labels().Contains("Title: AccountNameLabel: Innkeeper"); ++i)
                        again.Wait(30);
                    Assert.That(again.Labels(), Has.Member("Title: AccountNameLabel: Innkeeper"));
                    Assert.That(again.Labels(), Has.No.Member(CreateWindow + "TitleLabel: Create Account"));
                    // A single account on the server shows that the second start reused the first
                    // account and did not create another.
                    Assert.AreEqual(1, s.Server.Accounts.Count);
                }
            }
        }

        [Test]
        public void ANameIsRefusedWhenEmptyBannedMalformedOrTaken()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Puts "Barkeep" on the server first, so the lower-case try below checks that a
                // taken name is matched regardless of case.
                ServerCalls.SignIn(s, "Barkeep");
                // Three taps reach the name input: the title, the guest login choice, and OK.
                game.Tap("TouchTheScreenTexture");
                game.Tap("GuestButton");
                game.Tap("OKButton");
                // A name of only spaces counts as empty. Each Refused call dismisses its notice,
                // so the next try starts from the same input.
                Refused(game, "  ", "Please enter a name.");
                Refused(game, "Shitlord", "That name cannot be used.");
                // A space inside the name, and a 25-character name on the next line, get the same
                // message as a banned word.
                Refused(game, "Inn keeper", "That name cannot be used.");
                Refused(game, new string('n', 25), "That name cannot be used.");
                Refused(game, "barkeep", "That name is already taken.");
                // None of the refused names created an account, and the creation window is still
                // open for another try.
                Assert.AreEqual(1, s.Server.Accounts.Count);
                Assert.That(game.Labels(), Has.Member(CreateWindow + "TitleLabel: Create Account"));
            }
        }

        [Test]
        public void TheLanguageChosenOnTheTitleIsTheNextStartsLanguage()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // The object name is matched exactly as it is spelled in the scene.
                Assert.IsTrue(game.Tap("ChangeLanguaugeButtonObject"));
                Assert.That(game.Labels(), Has.Member("WinLangSettingPopup(Clone): TitleLabel: Settings"));
                // The second entry of the language list. The server later records it as "Korean".
                Assert.IsTrue(game.Tap("LanguageSprites/1"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotificationForTitle(Clone): MessageLabel: 언어 설정을 변경하기 위해 게임을 재시작해주세요."));
                // OK asks the game to quit rather than switching the language in place.
                // QuitRequested records that request.
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.QuitRequested);

                using (var again = new IsolatedGame(game))
                {
                    again.Tap("TouchTheScreenTexture");
                    again.Tap("GuestButton");
                    again.Tap("OKButton");
                    // On the next start, the creation window's title is in the chosen language.
                    Assert.That(again.Labels(), Has.Member(CreateWindow + "TitleLabel: 계정 만들기"));
                    // Typing the name alone completes the creation here, since the server check
                    // follows with no further tap.
                    Assert.IsTrue(again.Type("NameInput", "Innkeeper"));
                    Assert.AreEqual("Korean", s.Server.Accounts.Values.Single().Info.language);
                }
            }
        }

        [Test]
        public void ASignInThePlatformRefusesSaysSo()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                foreach (string button in new[] { "GoogleButton", "FacebookButton" })
                {
                    Assert.IsTrue(game.Tap("TouchTheScreenTexture"));
                    Assert.IsTrue(game.Tap(button));
                    Assert.That(game.Labels(), Has.Member("WinSimpleNotificationForTitle(Clone): MessageLabel: Could not sign in to the account. Please try again."), button);
                    // OK goes back to the touch screen, which is why each pass taps it again.
                    Assert.IsTrue(game.Tap("OKButton"));
                }
                Assert.IsTrue(game.Tap("TouchTheScreenTexture"));
                // After both refusals, the guest choice is still offered and no account exists on
                // the server.
                Assert.IsTrue(game.Tap("GuestButton"), "the login choice again");
                Assert.IsEmpty(s.Server.Accounts);
            }
        }

        [Test]
        public void TheAccountChangesItsName()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewAccount(game, "Innkeeper");
                OpenRename(game);
                Assert.That(game.Labels(), Has.Member("WinPopupChangeUserName(Clone): TitleLabel: Change Name"));
                Assert.IsTrue(game.Type("UserNameInput", "Barkeep"));
                // Confirm only raises the gem-cost prompt. The name changes after OK on that
                // prompt.
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Changing the name costs gems. Change it?"));
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: Barkeep"));
                Assert.That(game.Labels(), Has.Member("WinInnManagement(Clone): UserName: Barkeep"), "the profile tab too");
                Assert.That(game.Labels().Where(l => l.StartsWith("WinPopupChangeUserName")), Is.Empty, "the window closes");
                // Single() also proves that the rename changed the existing account and did not
                // add one.
                Assert.AreEqual("Barkeep", s.Server.Accounts.Values.Single().Info.name);
            }
        }

        [Test]
        public void ANewNameIsRefusedWhenBannedOrTaken()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Barkeep exists before the game's own account is made, so two accounts are
                // expected at the end.
                ServerCalls.SignIn(s, "Barkeep");
                NewAccount(game, "Innkeeper");
                OpenRename(game);
                // A banned name is refused right at Confirm, before any cost prompt.
                Assert.IsTrue(game.Type("UserNameInput", "BitchKing"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: That name cannot be used."));
                Assert.IsTrue(game.Tap("OKButton"));

                // The upper-case taken name passes Confirm and reaches the cost prompt. The taken
                // notice appears only after OK.
                Assert.IsTrue(game.Type("UserNameInput", "BARKEEP"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: That name is already taken."));
                // After both refusals the old name stays, on the title and on the server.
                Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: Innkeeper"));
                Assert.That(s.Server.Accounts.Values.Select(a => a.Info.name), Is.EquivalentTo(new[] { "Barkeep", "Innkeeper" }));
            }
        }

        [Test]
        public void LinkingWithoutAPlatformSignInDoesNothing()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewAccount(game, "Innkeeper");
                Assert.IsTrue(game.Tap("SettingButton"));
                // A snapshot of every label, compared after the link attempt to show that nothing
                // changed.
                var before = game.Labels();
                // The sign-in stand-ins report no one signed in: the code asks nothing and shows nothing (it has no message for it).
                Assert.IsTrue(game.Tap("SocialButton"));
                Assert.IsTrue(game.Tap("FBButton"));
                CollectionAssert.AreEqual(before, game.Labels());
                // The account's key is still "DEV:" plus its access token, so no platform link was
                // recorded.
                Assert.AreEqual("DEV:" + s.Server.Accounts.Values.Single().AccessToken, s.Server.Accounts.Keys.Single());
            }
        }

        [Test]
        public void DeletingTheAccountStartsTheNextStartAnew()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewAccount(game, "Innkeeper");
                Assert.IsTrue(game.Tap("SettingButton"));
                Assert.IsTrue(game.Tap("DeleteButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Delete this account and all its progress?"));
                // The server account is already gone when the closing notice shows, before that
                // notice is dismissed.
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The account has been deleted. The game will close."));
                Assert.IsEmpty(s.Server.Accounts);
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.QuitRequested);

                // With the device's account deleted, the next start goes through the login choice
                // and the creation window again.
                using (var again = new IsolatedGame(game))
                {
                    again.Tap("TouchTheScreenTexture");
                    Assert.IsTrue(again.Tap("GuestButton"), "the login choice: the device's account is gone");
                    again.Tap("OKButton");
                    Assert.That(again.Labels(), Has.Member(CreateWindow + "TitleLabel: Create Account"));
                }
            }
        }

        // The rename button of the library's profile tab (the inn management window opens on it).
        private static void OpenRename(IsolatedGame game)
        {
            Assert.IsTrue(game.Tap("MenuCategory_Inn"));
            Assert.IsTrue(game.Tap("MenuItem_Library"));
            // Opens the rename window, which is the one that TheAccountChangesItsName checks by
            // its title.
            Assert.IsTrue(game.Tap("ModifyUserNameButton"));
        }

        /// <summary>A new guest account of that name, at the main UI with the day's attendance calendar closed.</summary>
        public static void NewAccount(IsolatedGame game, string name)
        {
            Assert.IsTrue(game.Tap("TouchTheScreenTexture"));
            Assert.IsTrue(game.Tap("GuestButton"));
            Assert.IsTrue(game.Tap("OKButton"));
            // Typing the name is what creates the account, and loading starts from there.
            Assert.IsTrue(game.Type("NameInput", name));
            // The name-label check after this relies on the calendar being closed.
            WaitForMainUi(game);
            Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: " + name));
        }

        // The loading may outlast the host's wait: the day's calendar, its end, is waited for and closed.
        private static void WaitForMainUi(IsolatedGame game)
        {
            // Tap returns false while no CloseButton exists, so the loop ends on the first
            // successful tap, which closes the calendar. Each failed round runs Wait(30) in the
            // game and also sleeps 20 ms of real time, for up to 100 rounds.
            for (int i = 0; i < 100 && !game.Tap("CloseButton"); ++i)
            {
                game.Wait(30);
                System.Threading.Thread.Sleep(20);
            }
            // The day-1 calendar label being gone shows that the close button tapped was the
            // calendar's.
            Assert.That(game.Labels(), Has.No.Member("WinAttendCalendar(Clone): DayLabel: 1"));
        }

        private static void Refused(IsolatedGame game, string name, string message)
        {
            Assert.IsTrue(game.Type("NameInput", name));
            // The typed name is the assert message, so a failure names which input was not
            // refused.
            Assert.That(game.Labels(), Has.Member("WinSimpleNotificationForTitle(Clone): MessageLabel: " + message), name);
            Assert.IsTrue(game.Tap("OKButton"));
        }
    }
}

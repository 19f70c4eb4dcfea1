/*
 * Drives the game's lobby through an IsolatedGame against a ServerStandIn, with a fresh pair in
 * each test, and checks both what the player sees and what the server's account holds. Each test
 * begins with StartAsNewUser, which walks the first-run screens, and TapWhenThere retries taps on
 * objects that may appear late. Assertions read the visible labels as "owner: name: text" strings,
 * sprite names, the time scale and the quit flag. Some tests reach into the server's only account
 * to set or check stamina, gems and the mascot. The options test ends one game and starts a second
 * from it to read back what was saved.
 */
using System;
using System.IO;
using System.Linq;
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
            // The title screen may not be ready yet, so this tap is retried; the guest and OK taps
            // that follow are plain taps.
            TapWhenThere(game, "TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OKButton");
            // The name typed here is the account name the server stores for the new user.
            game.Type("NameInput", "Innkeeper");
            // The attendance calendar pops up on a first login and can also arrive late, so its
            // close button is retried too.
            TapWhenThere(game, "CloseButton");
        }

        // A request slower than the host's idle time (a busy machine) may end its wait before the object comes.
        private static void TapWhenThere(IsolatedGame game, string name)
        {
            // Tap returns whether it found and tapped the object, and the loop uses that to stop
            // early.
            bool tapped = false;
            // A worked case: if the object never appears, Tap is tried five times (i from 0 to 4)
            // with a Wait after each miss, and at i equal to 5 the && short-circuits, so no sixth
            // tap happens.
            for (int i = 0; i < 5 && !(tapped = game.Tap(name)); ++i)
                game.Wait();
            // The object's name is the failure message, so a failed start shows which screen never
            // came.
            Assert.IsTrue(tapped, name);
        }

        // What the game prints (its log, with the stack of an exception) while the action runs.
        internal static string LogOf(Action action)
        {
            // Console.Out is saved first so it can be put back even if the action throws.
            TextWriter stdout = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                // If the action throws, the finally block still restores the console, but the
                // exception propagates and nothing is returned.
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
                // The bottom bar shows these five category titles before any tap; the guild's
                // label is matched with its markup exactly as it appears.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "Title: DisplayNameLabel: Inn", "Title: DisplayNameLabel: Heroes",
                    "Title: DisplayNameLabel: Quests", "Title: DisplayNameLabel: [B9B9B9FF]Guild[-]", "Title: DisplayNameLabel: Shop" }));
                // A category's items are absent until their category is opened, which the next tap
                // checks.
                Assert.That(game.Labels(), Has.No.Member("Title: DisplayNameLabel: Inn management"), "the items show when their category opens");

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                // Opening the Inn category adds its items to the visible labels.
                Assert.That(game.Labels(), Has.Member("Title: DisplayNameLabel: Inn management"));
                // a new inn has no restaurant yet: its item waits for the floor
                Assert.That(game.Labels(), Has.No.Member("Title: DisplayNameLabel: Restaurant"));

                // The inn management window is the inn's (InnTest); here it is enough that the item's action opens it.
                Assert.IsTrue(game.Tap("MenuItem_Library"));
                // The item named Library opens the WinInnManagement window, and the label shows
                // its Reinforce tab name.
                Assert.That(game.Labels(), Has.Member("WinInnManagement(Clone): TabNameLabel: Reinforce"));
                // If the reinforce button's text is absent, only the profile tab's content is
                // showing, not the Reinforce tab's.
                Assert.That(game.Labels(), Has.No.Member("WinInnManagement(Clone): StartReinforceButtonText: Reinforce"), "the profile tab alone");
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
                // The guild category opens no menu and answers with a notification instead, which
                // must be dismissed before the next tap.
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The guild is not open yet."));
                game.Tap("OKButton");

                game.Tap("MenuCategory_CashShop");
                // The shops category lists both shop items at once.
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
                // MenuButton opens the inn menu, and AttendCheckButton inside it opens the
                // calendar again after StartAsNewUser closed it.
                Assert.IsTrue(game.Tap("MenuButton"));
                Assert.IsTrue(game.Tap("AttendCheckButton"));
                Assert.That(game.Labels(), Has.Member("WinAttendCalendar(Clone): BonusLabel: Log in every day to collect the rewards."));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheProfileTabSetsAHiredHerosFaceAsTheMascot()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAsNewUser(game);
                // the first hero, the shop's free summon
                Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
                Assert.IsTrue(game.Tap("MenuItem_CashShop"));
                // The first tab of the cash shop holds the gacha, whose one product is bought
                // next.
                Assert.IsTrue(game.Tap("TabList/0"));
                Assert.IsTrue(game.Tap("GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton"));
                // Confirming the purchase gives the account its first hero, which the mascot list
                // needs.
                Assert.IsTrue(game.Tap("OKButton"));

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Library"));
                Assert.IsTrue(game.Tap("ChangeIconButton"));
                Assert.That(game.Labels(), Has.Member("WinPopupAccountMascotSelection(Clone): TitleLabel: Choose a Mascot"));
                // Only one hero is owned, so the second holder has no icon and Tap returns false.
                Assert.IsFalse(game.Tap("MascotHolders/1/StandardIcon(Clone)"), "one face unlocked: the Knight's");
                Assert.IsTrue(game.Tap("MascotHolders/0/StandardIcon(Clone)"));
                // Picking a face closes the selection popup.
                Assert.That(game.Labels(), Has.None.StartsWith("WinPopupAccountMascotSelection"));
                // Single() also proves that StartAsNewUser created exactly one server account.
                var mascot = s.Server.Accounts.Values.Single().Info.AccountMascot;
                // The choice is stored on the server as the hero's set and grade.
                Assert.That(mascot, Has.Property("SetID").EqualTo(3).And.Property("Grade").EqualTo(Inn.Network.API.Definitions.Types.HeroGrade.Grade1));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        /// <summary>
        /// The sprite that marks the chosen side of an option pair; the tests compare sprite names
        /// to it.
        /// </summary>
        private const string Selected = "ui_img_button_divide";

        [Test]
        public void OptionsAreSavedAndReadBackOnTheNextStart()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAsNewUser(game);
                game.Tap("MenuButton");
                Assert.IsTrue(game.Tap("SettingButton"));
                Assert.That(game.Labels(), Has.Member("WinSettingPopup(Clone): TitleLabel: Settings"));
                // This turns the music off, which is checked again after the restart.
                Assert.IsTrue(game.Tap("BGMController/OFFSprite"));
                Assert.IsTrue(game.Tap("ResolutonController/HighSprite"));
                Assert.IsTrue(game.Tap("LanguageButton"));
                // Picking another language only stores it and asks for a restart, shown by the
                // notice on the next line.
                Assert.IsTrue(game.Tap("LanguageSprites/1"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: 언어 설정을 변경하기 위해 게임을 재시작해주세요."));
                game.Tap("OKButton");
                // After the notice is confirmed, the game asks to quit instead of switching
                // languages in place.
                Assert.IsTrue(game.QuitRequested, "the game ends for the restart");

                // The next start is built from the ended game, and the checks below require the
                // options that the first game saved.
                using (var next = new IsolatedGame(game))
                {
                    TapWhenThere(next, "TouchTheScreenTexture");
                    // No login steps come between the title and the menu here; only the title
                    // screen and the menu button are waited for.
                    TapWhenThere(next, "MenuButton");
                    // The Inn title now appears in the language picked before the restart, so the
                    // language was saved too.
                    Assert.That(next.Labels(), Has.Member("Title: DisplayNameLabel: 여관"));
                    next.Tap("SettingButton");
                    Assert.AreEqual(Selected, next.SpriteName("BGMController/OFFSprite"));
                    // The effect sound was never touched, so its ON side should still be the
                    // selected one next to the saved changes.
                    Assert.AreEqual(Selected, next.SpriteName("EffectSoundController/ONSprite"));
                    Assert.AreEqual(Selected, next.SpriteName("ResolutonController/HighSprite"));
                    Assert.AreEqual(1f, next.TimeScale, "no exception on the way");
                }
            }
        }

        [Test]
        public void JapaneseIsNotOfferedYetAndTheCurrentLanguageNeedsNoRestart()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAsNewUser(game);
                game.Tap("MenuButton");
                game.Tap("SettingButton");
                game.Tap("LanguageButton");
                // A fresh install has the first language (index 0) selected.
                Assert.AreEqual(Selected, game.SpriteName("LanguageSprites/0"), "a new install speaks English");

                // Index 3 is refused with its own notice and changes nothing.
                game.Tap("LanguageSprites/3");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: 日本語版はすぐになります"));
                game.Tap("OKButton");
                // The selection is still index 0 after the refusal.
                Assert.AreEqual(Selected, game.SpriteName("LanguageSprites/0"));

                game.Tap("LanguageSprites/0");
                // Choosing the current language again neither shows a notice nor asks for a
                // restart.
                Assert.That(game.Labels(), Has.No.Some.StartsWith("WinSimpleNotification"));
                Assert.IsFalse(game.QuitRequested);
            }
        }
        [Test]
        public void StaminaIsShownAndRefilledWithGems()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAsNewUser(game);
                // A new account starts with full stamina, 30 out of 30.
                Assert.That(game.Labels(), Has.Member("Title: StaminaLabel: 30/30"));
                var account = s.Server.Accounts.Values.Single().Info;
                // The stamina is lowered directly on the server's account, so the refill has
                // something to fill.
                account.stamina = 10;   // spent, as in a dungeon
                long gems = account.cash;

                // The button opens a choice between paying with gems or with friendship points.
                Assert.IsTrue(game.Tap("BuyStaminaButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpStaminaRefillCostSelect(Clone): MessageLabel: Refill your stamina with gems or friendship points?"));
                game.Tap("UseGemItem");
                game.Tap("OKButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Your stamina is full again."));
                Assert.That(game.Labels(), Has.Member("Title: StaminaLabel: 30/30"));
                Assert.AreEqual(30, account.stamina);
                // A gem refill fills stamina to the maximum and costs 100 gems; for example 10
                // becomes 30 while cash drops by 100.
                Assert.AreEqual(gems - 100, account.cash);
            }
        }

        [Test]
        public void ARefillWithTooFewFriendshipPointsIsRefused()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAsNewUser(game);
                var account = s.Server.Accounts.Values.Single().Info;
                account.stamina = 10;

                game.Tap("BuyStaminaButton");
                game.Tap("UseFriendshipItem");
                // The friendship-point refill is confirmed the same way as the gem refill.
                game.Tap("OKButton");
                // The client checks nothing itself; the server's refusal ends in the game's error message.
                Assert.That(game.Labels(), Has.Member("WinErrorNotification(Clone): MessageLabel: A problem occurred. Please restart the game."));
                // After the refusal the server has not changed the stamina, which is still 10.
                Assert.AreEqual(10, account.stamina);
            }
        }
    }
}

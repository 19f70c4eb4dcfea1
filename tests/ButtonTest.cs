using System.Linq;
using GameServer;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The buttons that the windows' scripts handle: the "?" help, the hero detail's, the blacksmith's tab groups.</summary>
    [TestFixture]
    public class ButtonTest
    {
        // The "?" of the window open opens the help with that text; its OK closes it.
        private static void HelpSays(IsolatedGame game, string text)
        {
            Assert.IsTrue(game.Tap("MoreInfoButton"));
            // The help text is matched as a whole label, so any change of wording in the help's
            // data fails this line.
            Assert.That(game.Labels(), Has.Member("WinMoreInfo(Clone): DescriptionLabel: " + text));
            // OK closes only the help and leaves the window beneath it open, so each caller closes
            // that window itself.
            Assert.IsTrue(game.Tap("WinMoreInfo(Clone)/ConfirmButton"));
        }

        [Test]
        public void EachWindowsHelpButtonShowsItsOwnText()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewUser.Start(game, s);
                Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
                Assert.IsTrue(game.Tap("MenuItem_CashShop"));
                HelpSays(game, "Summon heroes, buy gems and trade gems for gold. One summon is free each time its timer runs out.");
                // Each window is closed before the next menu tap, so the next plain
                // "MoreInfoButton" that HelpSays finds belongs to the window just opened.
                Assert.IsTrue(game.Tap("TabController/CloseButton"));

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Blacksmith"));
                HelpSays(game, "Disassemble equipment for materials, reinforce and evolve it, and modify or reclassify its options.");
                Assert.IsTrue(game.Tap("WinBlacksmith(Clone)/CloseButton"));

                // the library's, then its office row's floor information
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Library"));
                HelpSays(game, "The innkeeper's office: your profile and skills, what each floor of the inn does and its reinforcement, and your friends.");
                Assert.IsTrue(game.Tap("TabList/2"));
                // The row's "?" is reached through its EnabledGroup path. It opens a level-1 floor
                // popup rather than the help window, and that popup has its own close button.
                Assert.IsTrue(game.Tap("EnabledGroup/MoreInfoButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpFloorInfo(Clone): LevelNameLabel: Lv.1 Office"));
                Assert.IsTrue(game.Tap("WinPopUpFloorInfo(Clone)/CloseButton"));
                Assert.IsTrue(game.Tap("WinInnManagement(Clone)/CloseButton"));

                // The stage flag is tapped only after the camera has been dragged 400 to the left.
                Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));
                Assert.IsTrue(game.Tap("Flag1"));
                HelpSays(game, "Choose a stage of the story and its difficulty, then the party that enters it. Each entry costs stamina; a cleared stage opens the next.");
                // After its OK, no help clone is left open.
                Assert.That(game.Labels(), Has.None.StartsWith("WinMoreInfo(Clone)"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A new player's two heroes, the free summon's Knight and the Paladin of the next summon (for gems): the detail of the
        // first in the list moves to the next and back, and opens the Knight's story, which closes.
        [Test]
        public void TheHeroDetailMovesToTheNextAndPreviousHeroAndOpensTheStory()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // The helper leaves a new account owning one hero. The server-side account is kept
                // so the count of heroes can be checked on the server, not on the screen.
                ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
                s.Server.BattleAndShopSeed = 0;     // the next draw lands on the Paladin
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // A second summon from the gacha tab, paid in gems. The two ConfirmButton taps
                // after it get past its dialogs before the shop closes.
                Assert.IsTrue(game.Tap("GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("TabController/CloseButton"));
                // The count is read from the server's account, which proves that the purchase
                // reached the server.
                Assert.AreEqual(2, account.Info.HeroInventory.Count);

                Assert.IsTrue(game.Tap("MenuCategory_Management"));
                Assert.IsTrue(game.Tap("AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)#1"));
                Assert.That(game.Labels(), Has.Member("WinPopUpHeroDetail(Clone): HeroNameLabel: Paladin"));
                // Starting from the Paladin, the next button is relied on to reach the Knight, the
                // only other hero.
                DungeonTest.TapUntilTheLabelShows(game, "MoveNextButton", "WinPopUpHeroDetail(Clone): HeroNameLabel: Knight");
                DungeonTest.TapUntilTheLabelShows(game, "HeroStoryButton", "WinHeroStoryPopup(Clone): StoryLabel: A sturdy fighter who stands in front of the party.");
                Assert.That(game.Labels(), Has.Member("WinHeroStoryPopup(Clone): HeroNameLabel: Lv.1 Knight"));
                Assert.IsTrue(game.Tap("WinHeroStoryPopup(Clone)/CloseButton"));
                // Closing the story leaves the hero detail open, so its previous button can still
                // be tapped below.
                Assert.That(game.Labels(), Has.None.StartsWith("WinHeroStoryPopup(Clone)"));
                DungeonTest.TapUntilTheLabelShows(game, "MovePrevButton", "WinPopUpHeroDetail(Clone): HeroNameLabel: Paladin");
                // The Knight's name must be gone as well, which shows that the detail shows one
                // hero at a time.
                Assert.That(game.Labels(), Has.No.Member("WinPopUpHeroDetail(Clone): HeroNameLabel: Knight"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        private static string[] Tabs(IsolatedGame game)
        {
            // Keeps only the blacksmith's tab-name labels, in the order the labels come, so the
            // comparisons below also check the order of the tabs.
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
                // Three work tabs followed by More, which swaps in the other group.
                Assert.AreEqual(first.Select(t => "WinBlacksmith(Clone): TabNameLabel: " + t), Tabs(game));

                // TabList/3 is the More tab. It replaces the group and opens the Modify tab's work
                // table.
                Assert.IsTrue(game.Tap("TabList/3"));
                Assert.AreEqual(new[] { "Modify", "Reclassify", "Back" }.Select(t => "WinBlacksmith(Clone): TabNameLabel: " + t), Tabs(game));
                Assert.That(game.Labels(), Has.Member("WinBlacksmith(Clone): WorkTableTitleLabel: Class 1 workbench 1"), "the Modify tab's layer");

                // TabList/7 is the second group's Back tab. The first group returns, and the
                // Disassemble layer shows with no work-table title left over.
                Assert.IsTrue(game.Tap("TabList/7"));
                Assert.AreEqual(first.Select(t => "WinBlacksmith(Clone): TabNameLabel: " + t), Tabs(game));
                Assert.That(game.Labels(), Has.Member("WinBlacksmith(Clone): DisassembleButtonText: Disassemble").And.None.Contains("WorkTableTitleLabel"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}

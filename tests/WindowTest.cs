/*
 * Opens and closes game windows from a new player's main UI. Every test starts from the local
 * NewUserWithAHero, which reuses HeroUiTest's setup, confirms its result and closes the shop.
 * Windows are reached by tapping object names or paths, and some paths are qualified with
 * "Window(Clone)/" to pick one window's button among others. Each test ends by checking that the
 * server's error log is empty and the game's time scale is still 1. LevelUpMessageWatcher is added
 * into the running game by type name and read back through dynamic, because the level-up message
 * may come and go within a single tap.
 */
using System.Linq;
using GameServer;
using NUnit.Framework;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>Windows the code opens by their prefab's path, each opened from its button and closed, from a new player's start.</summary>
    [TestFixture]
    public class WindowTest
    {
        // A new user with the hero of the shop's free summon, the shop closed.
        private static ServerAccount NewUserWithAHero(ServerStandIn s, IsolatedGame game)
        {
            ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
            // Confirms the summon's result, then closes the shop through its tab controller so the
            // main UI is reachable.
            Assert.IsTrue(game.Tap("ConfirmButton"));
            Assert.IsTrue(game.Tap("TabController/CloseButton"));
            return account;
        }

        // The potion window from the first stage's party selection, then from the arena's, whose battle then starts.
        [Test]
        public void TheHelpItemWindowOpensFromTheStagesAndTheArenasPartySelection()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, game);
                HeroUiTest.OpenThePartyModification(game);
                // Puts the first hero icon into the party. RightButton then moves on to the
                // dungeon party selection.
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.IsTrue(game.Tap("HelpItemButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "CancelButtonText: Cancel", "ConfirmButtonText: OK" }.Select(l => "WinPopUpSelectHelpItem(Clone): " + l)));
                // Confirming with no potion chosen leaves the selection at "No item".
                Assert.IsTrue(game.Tap("ConfirmButton"), "no potion chosen");
                Assert.That(game.Labels(), Has.Member("WinPopUpDungeonPartySelection(Clone): HelpItemNameLabel: No item"));
                // The path names the party selection window so the tap hits its own close button,
                // and the next line closes the stage window beneath it.
                Assert.IsTrue(game.Tap("WinPopUpDungeonPartySelection(Clone)/CloseButton"));
                Assert.IsTrue(game.Tap("WinScenarioDungeon(Clone)/CloseButton"));

                Assert.IsTrue(game.Tap("PvPMenuCategory"));
                Assert.IsTrue(game.Tap("ArenaMenuItem"));
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.IsTrue(game.Tap("HelpItemButton"));
                // Cancelling the potion window also leaves "No item".
                Assert.IsTrue(game.Tap("CancelButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpArenaPartySelection(Clone): HelpItemNameLabel: No item"));
                Assert.IsTrue(game.Tap("EnterButton"));
                // The arena status on the server holds a current battle player once the battle has
                // begun.
                Assert.IsNotNull(account.Arena.Status.CurrentInBattlePlayer, "the battle begun");
                DungeonTest.WaitForLabel(game, "Title: EnemyUserName: Challenger");
                Assert.That(game.Labels(), Has.Member("Title: EnemyUserName: Challenger"));
                Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        /// <summary>Notes a level-up message shown (it stays two seconds, less than a tap's frames).</summary>
        public class LevelUpMessageWatcher : MonoBehaviour
        {
            /// <summary>
            /// Set once and never cleared, so it stays true after the two-second message is gone.
            /// </summary>
            public bool Shown;

            private void LateUpdate()
            {
                // LateUpdate runs every frame, so a message that lives for only a few frames is
                // still seen.
                Shown |= FindObjectOfType<UiSysMsgLevelUp>() != null;
            }
        }

        // The account's level 2 comes with the first stage's clear (the account given exp short of it on the server, then a
        // next start): its message shows over the dungeon, and the game goes on to the result.
        [Test]
        public void TheLevelUpMessageShowsWhenAStageClearBringsLevel2()
        {
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, first);
                // Exp is set on the server's own account object. The next start, built from the
                // first game, loads it, and the stage clear then brings level 2.
                account.Info.exp = 90;
                using (var game = new IsolatedGame(first))
                {
                    game.Tap("TouchTheScreenTexture");
                    // Closes the attendance calendar, polling up to 20 rounds until its
                    // CloseButton exists.
                    for (int i = 0; i < 20 && !game.Tap("CloseButton"); ++i)
                        game.Wait(30);
                    HeroUiTest.OpenThePartyModification(game);
                    Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                    Assert.IsTrue(game.Tap("RightButton"));
                    Assert.IsTrue(game.Tap("EnterButton"));
                    // The watcher is added before the battle, so it is already running when the
                    // message appears.
                    game.AddComponent(typeof(LevelUpMessageWatcher).FullName);
                    DungeonTest.WaitForLabel(game, "Title: GetRewardLabel: Get the rewards", 40);
                    Assert.IsTrue(game.Tap("GetRewardButton"));
                    // The component lives in the isolated game, so it is found by its type's full
                    // name and read through dynamic, with GetComponent taking the short type name.
                    dynamic watcher = game.Find(typeof(LevelUpMessageWatcher).FullName).GetComponent(typeof(LevelUpMessageWatcher).Name);
                    Assert.IsTrue((bool)watcher.Shown, "the level-up message");
                    // The level is read from the server's account, not from a label.
                    Assert.AreEqual(2, account.Info.level);
                    Assert.That(game.Labels(), Has.Member("ScenarioDungeonClearResult(Clone): TopGroupLabel: Stage cleared"));
                    Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
                    Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
                }
            }
        }

        // The party setting's formation choice, then the party saved with it.
        [Test]
        public void AFormationIsChosenAndThePartySaved()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, game);
                HeroUiTest.OpenThePartyModification(game);
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("FormationSettingButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "MainTitleLabel: Formation", "FormationNameLabel: Lv.1 Line" }.Select(l => "WinPopUpFormationSelect(Clone): " + l)));
                // NextButton steps through the formations, and Confirm takes the one shown.
                Assert.IsTrue(game.Tap("NextButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpPartyModification(Clone): FormationNameLabel: Lv.1 Line"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpDungeonPartySelection(Clone): PartyNameLabel: Party 1"));
                var party = account.Info.PartyInfo.Values.Single();
                // The tuple compares both facts in one assert: the saved party has formation index
                // 101, and its single hero's id, as text, is the one key of the hero inventory.
                Assert.AreEqual((101, account.Info.HeroInventory.Keys.Single()), (party.FormationSpecIndex, party.HeroList.Values.Single().ToString()));
                Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The windows that open and close: the main UI's menu's hero collection (the summoned hero of the two collectable ones),
        // the pub's main quest detail, and the skill detail of the innkeeper's attack in the library's Profile tab.
        [Test]
        public void TheHeroCollectionTheMainQuestDetailAndTheSkillDetailOpenAndClose()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewUserWithAHero(s, game);
                Assert.IsTrue(game.Tap("MenuButton"));
                Assert.IsTrue(game.Tap("LeftMenu/HeroCollectionButton"));
                // Exactly one subtitle label ends in " 1/2": one of the two collectable heroes is
                // owned.
                Assert.That(game.Labels().Where(l => l.StartsWith("WinHeroCollection(Clone): SubTitleLabel: ")), Has.One.EndsWith(" 1/2"));
                Assert.IsTrue(game.Tap("WinHeroCollection(Clone)/CloseButton"));
                Assert.That(game.Labels(), Has.None.StartsWith("WinHeroCollection(Clone)"));

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Pub"));
                // The path picks the detail button in the not-cleared area of the main quest
                // controller.
                Assert.IsTrue(game.Tap("MainQuestController/NotClearedArea/DetailViewButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "TitleLabel: Main quest", "CommissionName: Story 1", "MainStoryTitleLabel: [Wake the Heroes]",
                    "ConditionLabel: Tap your heroes in the inn 3 times", "GoldValue: 500" }.Select(l => "WinPopUpPubMainQuestDetail(Clone): " + l)));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.None.StartsWith("WinPopUpPubMainQuestDetail(Clone)"));
                // After the detail closes, the pub itself still shows the same quest.
                Assert.That(game.Labels(), Has.Member("WinPub(Clone): QuestTitle: Story 1"));
                Assert.IsTrue(game.Tap("WinPub(Clone)/CloseButton"));

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Library"));
                // The first tab of the library is the Profile tab, which holds the innkeeper's
                // skill list.
                Assert.IsTrue(game.Tap("TabList/0"));
                // The path picks a single item clone out of the skill list, using its "#1" suffix.
                Assert.IsTrue(game.Tap("UserSkillInfoList/AREA/item(Clone)#1"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "SkillNameLabel: Innkeeper's strike", "LevelLabel: Lv1" }.Select(l => "WinPopUpSkillDetail(Clone): " + l)));
                Assert.IsTrue(game.Tap("WinPopUpSkillDetail(Clone)/CloseButton"));
                Assert.That(game.Labels(), Has.None.StartsWith("WinPopUpSkillDetail(Clone)"));
                // Closing the skill detail leaves the inn management window open beneath it.
                Assert.That(game.Labels(), Has.Member("WinInnManagement(Clone): UserName: Innkeeper"));
                Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}

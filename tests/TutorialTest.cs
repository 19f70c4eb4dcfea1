using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The new account's tutorial (TutorialIntroBuilder's steps), with the server stand-in starting new accounts in it.</summary>
    [TestFixture]
    public class TutorialTest
    {
        /// <summary>
        /// The prefix every story line carries in the labels; Next and Shows match whole labels, so
        /// a line must be given exactly as the story player shows it.
        /// </summary>
        private const string Story = "N07.WinPopUpStoryScriptPlayer(Clone): ScriptLabel: ";

        [Test]
        public void ANewAccountPlaysTheIntroThroughItsBattleToThePortalTutorial()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                s.Server.NewAccountTutorial = true;
                game.Tap("TouchTheScreenTexture");
                game.Tap("GuestButton");
                game.Tap("OKButton");
                // Type returns whether the input was found and filled; the name typed here still
                // shows as ???? below.
                Assert.IsTrue(game.Type("NameInput", "Innkeeper"));
                // From the forest down to the pub, then the innkeeper's line; the name stays hidden in the intro.
                Shows(game, Story + "A quiet night at the inn... They say a party of heroes is fighting its way down the forest road.");
                Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: ????"));
                Assert.IsTrue(game.Tap("NextButton"));
                // The intro party in the forest road's dungeon, before its wave.
                Shows(game, Story + "Monsters ahead! Everyone, take your places!");
                // Two monsters in the wave; the same count is checked against the level's enemies
                // once the boss's skill has landed.
                Assert.That(game.Labels(), Has.Member("Title: MonsterMaxCountLabel: 2"));
                Assert.IsTrue(game.Tap("NextButton"));
                Next(game, "Heroes fight on their own. Their skills wait on the buttons below.");
                // This drag has to fail: one that worked here would fire a skill before the
                // tutorial asks for it.
                Assert.IsFalse(game.Drag("HeroSkillActivator", 0, 100), "no skill to fire before the tutorial shows it");
                // The battle runs until the first hero's skill is ready; the tutorial then has it fired from its button.
                Shows(game, "Title: BossMonsterName: Goblin Chief");
                Next(game, "My skill is ready!");
                dynamic button = game.Find("ScenarioDungeonPlayingUI/BattleUIController/SkillButtons/0").GetComponent("ModuleDungeonHeroSkillButton");
                // The tutorial's archer has to be the hero on the first skill button; another hero
                // there means the tutorial's party was set up otherwise.
                Assert.AreEqual("39_Tutorial_Archer", button.TargetHero.HeroSpec.UniqueName);
                Assert.IsTrue(game.Drag("HeroSkillActivator", 0, 100));
                Next(game, "Fools! None of you will leave this forest.");
                Next(game, "He is gathering his strength... Brace yourselves!");
                // The boss's special skill has left the whole party standing at a fifth of its HP at most; no monster falls
                // in the intro's battle, however long the party has hit them.
                Shows(game, Story + "We cannot hold him much longer!");
                // The level is reached through the button's hero, the test's only handle on the
                // battle.
                dynamic level = button.TargetHero.Actor.ContainingLevel;
                foreach (dynamic hero in level.FriendActors)
                    Assert.That(hero.HeroData.Parameters.CurHP, Is.InRange(1, hero.HeroData.Parameters.MaxHP(false) / 5));
                // Both of the wave's monsters are still there, and each is alive.
                Assert.AreEqual(2, level.EnemyActors.Count);
                foreach (dynamic monster in level.EnemyActors)
                    Assert.IsTrue(monster.AmIAlive);
                Assert.IsTrue(game.Tap("NextButton"));
                // Ellicksana's flash sweeps the monsters away; she leads the party to the inn.
                Next(game, "Step aside. I will deal with this one.");
                Next(game, "It is over. Follow me to the inn.");
                AccountInfo info = s.Server.Accounts.Values.Single().Info;
                // The server's change can come after the story's last line: up to 30 waits, ending
                // as soon as the current tutorial is no longer the intro, so the asserts below do
                // not run ahead of it.
                for (int i = 0; i < 30 && info.CurrentTutorialName == TutorialNames.IntroTutorial; ++i)
                    game.Wait(30);
                // The server has the intro finished and the account in the portal tutorial, which the game starts.
                Assert.That(info.ClearedTutorialNames, Has.Member(TutorialNames.IntroTutorial));
                Assert.AreEqual(TutorialNames.PortalTutorial, info.CurrentTutorialName);
                dynamic tutorial = game.Find("GlobalObjects/TutorialManager").GetComponent("TutorialManager");
                // The game's manager has its own name for the tutorial it runs, checked here
                // beside the server's PortalTutorial above.
                Assert.AreEqual("Tutorial2", tutorial.CurrentTutorialName);
                Assert.IsFalse(tutorial.IsIntroBossSkillLogicalHit, "the boss's hold on the party's HP ends with its first special skill");
                // No label of the story player is left: the intro's player has closed.
                Assert.IsFalse(game.Labels().Any(l => l.StartsWith("N07.")));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The intro's wait for the first hero's skill rests on the skills' cool time, seen here on the skill test scene's hero.
        [Test]
        public void AHerosSkillIsReadyOnlyAfterItsCoolTimeAndCoolsAgainOnceFired()
        {
            using (var game = new IsolatedGame("SkillTest"))
            {
                Assert.IsTrue(game.Tap("Select"));
                Assert.IsTrue(game.Tap("Knight | Knight1"));
                Assert.IsTrue(game.Tap("Select#2"));
                Assert.IsTrue(game.Tap("Slash"));
                dynamic knight = game.Find("InfiniteDungeon_05--1/Knight--2").GetComponent("HeroActor");
                dynamic slash = knight.HeroData.HeroSkill.ActiveSkills[0];
                // Not ready straight after it is chosen, although never used: its cool time runs
                // from the start.
                Assert.IsFalse(knight.Status.IsSkillCoolDowned(slash), "not used yet: its cool time starts");
                // The two waits bracket the 5 s: 140 is still short of it, 140 + 20 is past it.
                game.Wait(140);
                Assert.IsFalse(knight.Status.IsSkillCoolDowned(slash), "before its 5 s");
                game.Wait(20);
                Assert.IsTrue(knight.Status.IsSkillCoolDowned(slash));
                // Firing the skill restarts its cool time at once.
                Assert.IsTrue(game.Tap("SkillTest"));
                Assert.IsFalse(knight.Status.IsSkillCoolDowned(slash), "fired: it cools again");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void ALaterStartInThePubTutorialOpensThePubAndItsHelpAndStartsTheQuestForItsGems()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // An account with a hero (the shop's free summon; the main quest asks for one) that the server then has in the
                // pub tutorial, the last of the new account's four.
                TitleTest.NewAccount(game, "Innkeeper");
                Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
                Assert.IsTrue(game.Tap("MenuItem_CashShop"));
                Assert.IsTrue(game.Tap("TabList/0"));
                Assert.IsTrue(game.Tap("GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton"));
                Assert.IsTrue(game.Tap("OKButton"));
                AccountInfo info = s.Server.Accounts.Values.Single().Info;
                // Exactly one hero, the summon's; the main quest this tutorial starts asks for
                // one.
                Assert.AreEqual(1, info.HeroInventory.Count);
                // The three earlier tutorials are marked cleared straight on the server's account;
                // the game sees this only on a next start, hence the second game below.
                info.ClearedTutorialNames.AddRange(new[] { TutorialNames.IntroTutorial, TutorialNames.PortalTutorial, TutorialNames.ScenarioDungeonTutorial });
                info.CurrentTutorialName = TutorialNames.PubTutorial;
                using (var again = new IsolatedGame(game))
                {
                    again.Tap("TouchTheScreenTexture");
                    Next(again, "Welcome back to the inn.");
                    Next(again, "Heroes take their quests at the pub. Let us go there.");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the inn's menu");
                    Next(again, "Open the pub from the inn's menu.");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the pub");
                    Next(again, "The pub hands out the main quests.");
                    // The pub's window takes its time to open before its help's indicator can be
                    // tapped.
                    again.Wait(30);
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the pub's help");
                    Assert.That(again.Labels(), Has.Member("WinMoreInfo(Clone): TitleLabel: Pub"));
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the help closed");
                    Next(again, "Start the quest and the heroes will follow.");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the main quest's start");
                    Shows(again, "WinSimpleConfirm(Clone): MessageLabel: Start this main quest?");
                    // Still the pub tutorial at the confirm window: it ends only once the quest
                    // has started.
                    Assert.AreEqual(TutorialNames.PubTutorial, info.CurrentTutorialName);
                    // Read before the confirm, so the tutorial's gems show as an increase
                    // afterwards.
                    long gems = info.cash;
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the quest's start confirmed");
                    again.Wait();
                    // The quest is under way, the tutorial finished and its gems given: the last tutorial leaves none to play.
                    Assert.That(again.Labels(), Has.Member("Title: ProgressLabel: 0 / 3"));
                    Assert.That(info.ClearedTutorialNames, Has.Member(TutorialNames.PubTutorial));
                    // Either null or empty counts as no tutorial left.
                    Assert.That(info.CurrentTutorialName, Is.Null.Or.Empty);
                    Assert.Greater(info.cash, gems);
                    Assert.AreEqual(1f, again.TimeScale, "no exception on the way");
                }
            }
        }

        [Test]
        public void ALaterStartInThePortalTutorialSeatsEllicksanaInThePubAsksTheNameAndSeesHerLeave()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // A new account that the server then has in the portal tutorial, the second of the four.
                TitleTest.NewAccount(game, "Innkeeper");
                AccountInfo info = s.Server.Accounts.Values.Single().Info;
                // Only the intro is marked cleared, with the portal tutorial current.
                info.ClearedTutorialNames.Add(TutorialNames.IntroTutorial);
                info.CurrentTutorialName = TutorialNames.PortalTutorial;
                using (var again = new IsolatedGame(game))
                {
                    again.Tap("TouchTheScreenTexture");
                    // Ellicksana comes in by the pub's door and sits down for a drink before she speaks.
                    Next(again, "So this is your inn. Tell me, innkeeper, what is your name?");
                    Assert.That(again.Labels(), Has.Member("Title: AccountNameLabel: ????"));
                    Shows(again, "WinCreateNickName(Clone): TitleLabel: Please enter a name.");
                    // The name rules refuse an empty name and a banned word; the window stays.
                    foreach (var refused in new[] { new[] { " ", "Please enter a name." }, new[] { "Shitlord", "That name cannot be used." } })
                    {
                        Assert.IsTrue(again.Type("NameInput", refused[0]));
                        Assert.That(again.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: " + refused[1]), refused[0]);
                        // OK closes the notification only; the name window stays for the next try.
                        Assert.IsTrue(again.Tap("OKButton"));
                    }
                    Assert.That(again.Labels(), Has.Member("Title: AccountNameLabel: ????"), "still asked");
                    Assert.IsTrue(again.Type("NameInput", "Marta"));
                    Assert.That(again.Labels(), Has.Member("Title: AccountNameLabel: Marta"));
                    Next(again, "A fine name. Heroes will come to an inn like yours.");
                    // She gets up and goes out by the door; then the tutorial's end.
                    Next(again, "She is gone... Time to get the inn to work.");
                    again.Wait();
                    Assert.That(info.ClearedTutorialNames, Has.Member(TutorialNames.PortalTutorial));
                    Assert.AreEqual(TutorialNames.ScenarioDungeonTutorial, info.CurrentTutorialName, "the scenario dungeon's next");
                    Assert.AreEqual(1f, again.TimeScale, "no exception on the way");
                }
            }
        }

        [Test]
        public void ALaterStartInTheScenarioDungeonTutorialSetsUpAPartyAndClearsTheMinesFirstStage()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // A new account of the tutorial, with its heroes, whom the server then has in the scenario dungeon tutorial, the third.
                s.Server.NewAccountTutorial = true;
                // The callback leaves the account without a current tutorial at first; the
                // scenario tutorial is set below, before the next start.
                AccountInfo info = DungeonTest.StartAsPlayer(s, game, a => a.Info.CurrentTutorialName = null).Info;
                // A new list rather than added names: only these two count as cleared.
                info.ClearedTutorialNames = new List<string> { TutorialNames.IntroTutorial, TutorialNames.PortalTutorial };
                info.CurrentTutorialName = TutorialNames.ScenarioDungeonTutorial;
                using (var again = new IsolatedGame(game))
                {
                    again.Tap("TouchTheScreenTexture");
                    again.Wait(30);
                    // A 400-wide drag to the left, the swipe the tutorial waits for.
                    Assert.IsTrue(again.Drag("DragHandler", -400, 0), "the swipe to the world map");
                    Next(again, "This is the world map. Let us send heroes to the mine.");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the mine's flag");
                    Next(again, "Choose the stage, then enter it.");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the stage's ready button");
                    Next(again, "A dungeon needs a party. Set one up.");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the party's change");
                    // The tutorial empties the saved party before one is set up.
                    Assert.IsEmpty(info.PartyInfo, "the saved party cleared for the tutorial");
                    // Four taps on the indicator; the counter only names each tap in the message.
                    for (int icon = 3; icon >= 0; --icon)
                        Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the heroes' icon " + icon);
                    Next(again, "Good. Now save the party.");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the party saved");
                    Next(again, "The party is ready. Enter the dungeon!");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the dungeon entered");
                    Next(again, "The battle begins!");
                    // The hero fights the stage's goblin to the victory.
                    Next(again, "Victory! Collect the rewards.");
                    // The stage is already counted cleared before the rewards are collected.
                    Assert.That(info.ClearedScenarioDungeonStageNames, Has.Member("Scenario_1_01"));
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the rewards");
                    Shows(again, "ScenarioDungeonClearResult(Clone): TopGroupLabel: Stage cleared");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the result's world map button");
                    Shows(again, "WinScenarioDungeon(Clone): TitleLabel: Gold Mine");
                    Assert.IsTrue(again.Tap("ClickIndicatorOnUI"), "the stage selection closed");
                    again.Wait();
                    // The tutorial finished, the pub's next; the tutorial's party kept as the account's one.
                    Assert.That(info.ClearedTutorialNames, Has.Member(TutorialNames.ScenarioDungeonTutorial));
                    Assert.AreEqual(TutorialNames.PubTutorial, info.CurrentTutorialName);
                    // The party set up in the tutorial is left as the account's only one.
                    Assert.AreEqual(1, info.PartyInfo.Count);
                    Assert.AreEqual(1f, again.TimeScale, "no exception on the way");
                }
            }
        }

        // The story line shows, and the tap on the story player ends it.
        private static void Next(IsolatedGame game, string line)
        {
            Shows(game, Story + line);
            // The story player's button ends the line; it has to be found, or the story stops
            // here.
            Assert.IsTrue(game.Tap("NextButton"));
        }

        // Steps take their time (the camera's moves, the windows' tweens): waited for, at most about a minute.
        private static void Shows(IsolatedGame game, string label)
        {
            List<string> labels = game.Labels();
            // The labels are read once first, so one already showing costs no wait; after that, up
            // to 60 more reads, each after Wait(30).
            for (int i = 0; i < 60 && !labels.Contains(label); ++i)
            {
                game.Wait(30);
                labels = game.Labels();
            }
            // Fails with the last labels read if the label never showed.
            Assert.That(labels, Has.Member(label));
        }
    }
}

using System;
using System.Linq;
using GameServer;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>
    /// The items' jobs from the main UI: a new player's start; the server then gives the account the items a job needs
    /// and the game starts again (a returning player's start), as a player who has found them would.
    /// </summary>
    [TestFixture]
    public class ItemUiTest
    {
        private const string ReinforceIcon = "ReinforceWin/inventoryController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)";
        private const string EvolutionIcon = "EvolutionWin/inventoryController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)";
        private const string ReclassifyIcon = "ReclassifyWin/inventoryController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)";
        private const string DisassembleIcon = "DisassembleWin/inventoryController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)";
        private const string CatalystIcon = "inventoryController/ListContents/AREA/InventoryRowConsumable(Clone)/Icons/0/StandardIcon(Clone)";

        // A new player's start to the main UI; the server gives the account what the test needs; the game's next start on
        // the same device (a returning player's) is the one the test plays.
        private static IsolatedGame Start(ServerStandIn s, IsolatedGame first, Action<ServerAccount> give)
        {
            first.Tap("TouchTheScreenTexture");
            first.Tap("GuestButton");
            first.Tap("OkButton");
            first.Type("NameInput", "Innkeeper");
            WaitForLoading(first);
            give(s.Server.Accounts.Values.Single());
            var game = new IsolatedGame(first);
            game.Tap("TouchTheScreenTexture");
            WaitForLoading(game);
            game.Tap("CloseButton");
            return game;
        }

        // The loading screen may still be up when the game has nothing pending for a while.
        private static void WaitForLoading(IsolatedGame game)
        {
            for (int i = 0; i < 100 && game.Labels().Any(l => l.Contains("LoadingProgressValueLabel")); ++i)
                game.Wait(30);
            Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: Innkeeper"));
        }

        [Test]
        public void TheBlacksmithReinforcesEquipmentWithOre()
        {
            ItemInfo sword = null;
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = Start(s, first, a =>
                {
                    sword = s.Server.GiveEquipment(a, 1001);
                    s.Server.GiveMisc(a, 302, 3);
                }))
            {
                ServerAccount account = s.Server.Accounts.Values.Single();
                long gold = account.Info.gold;

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Blacksmith"));
                Assert.IsTrue(game.Tap("TabList/1"));
                Assert.IsTrue(game.Tap(ReinforceIcon));
                Assert.IsTrue(game.Tap("ReinforceWin/ReinforceButton"));
                game.Tap("MaterialControllers/0/UseButton");
                game.Tap("MaterialControllers/0/UseButton");
                Assert.That(game.Labels(), Has.Member("WinPopUpReinforce(Clone): ReinforceLevelLabelAft: [3fa9f5]1[-]"));
                game.Tap("ConfirmButton");
                game.Wait(600);

                Assert.That(game.Labels(), Has.Member("WinReinforceResultPopUp(Clone): NewLevelLabel: [3fa9f5]Lv.1[-]"));
                Assert.AreEqual(1, sword.ReinforceLevel);
                Assert.AreEqual(gold - 20, account.Info.gold);
                Assert.AreEqual(1, account.Info.MiscItemInventory["302"].StackCount);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheBlacksmithEvolvesReclassifiesAndDisassembles()
        {
            ItemInfo sword = null, staff = null;
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = Start(s, first, a =>
                {
                    sword = s.Server.GiveEquipment(a, 1001);
                    sword.ReinforceLevel = 10;
                    staff = s.Server.GiveEquipment(a, 1003);
                    s.Server.GiveMisc(a, 301, 1);
                    s.Server.GiveMisc(a, 304, 1);
                }))
            {
                ServerAccount account = s.Server.Accounts.Values.Single();
                long gold = account.Info.gold;
                game.Tap("MenuCategory_Inn");
                game.Tap("MenuItem_Blacksmith");

                // evolution: a +10 short sword becomes a long sword, for 500 gold and a scrap
                game.Tap("TabList/2");
                game.Tap(EvolutionIcon);
                Assert.That(game.Labels(), Has.Member("WinBlacksmith(Clone): CountLabel: 1/1"), "the scrap it needs");
                game.Tap("EvolutionWin/EvolutionButton");
                game.Wait(300);
                Assert.That(game.Labels(), Has.Member("WinEvolutionResultPopUp(Clone): ItemNameLabel: Long Sword"));
                Assert.AreEqual(new long[] { 1002, 0, gold - 500 }, new long[] { sword.BaseItemIndex, sword.ReinforceLevel, account.Info.gold });
                game.Tap("ConfirmButton");

                // reclassify: the catalyst rolls the sword's inner grade (this catalyst's column gives the best)
                game.Tap("TabList/5");
                game.Tap(ReclassifyIcon);
                game.Tap("ReclassifyWin/ReclassifyButton");
                game.Tap(CatalystIcon);
                Assert.That(game.Labels(), Has.Member("WinPopUpSelectCatalyst(Clone): Probability: 100.0%"));
                game.Tap("ConfirmButton");
                game.Wait(300);
                Assert.That(game.Labels(), Has.Member("WinReclassifyResultPopUp(Clone): MainStatLabel: Attack  +30"));
                Assert.AreEqual(ItemInnerGrade.Grade6, sword.InnerGrade);
                Assert.IsFalse(account.Info.MiscItemInventory.ContainsKey("304"), "the catalyst is used");
                game.Tap("ConfirmButton");
                game.Tap("CancelButton");

                // disassembly: the staff is taken apart (its drop set none: nothing back); the sword stays
                game.Tap("TabList/0");
                game.Tap(DisassembleIcon.Replace("Icons/0", "Icons/1"));
                game.Tap("DisassembleWin/ConfirmButton");
                game.Wait(300);
                Assert.That(game.Labels(), Has.Member("WinDisassembleResultPopUp(Clone): SubTitleLabel: Materials gained"));
                CollectionAssert.AreEqual(new[] { sword.Id.ToString() }, account.Info.EquipItemInventory.Keys);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void EvolutionIsRefusedWithTooLittleMaterial()
        {
            ItemInfo sword = null;
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = Start(s, first, a =>
                {
                    sword = s.Server.GiveEquipment(a, 1001);
                    sword.ReinforceLevel = 10;
                }))
            {
                game.Tap("MenuCategory_Inn");
                game.Tap("MenuItem_Blacksmith");
                game.Tap("TabList/2");
                game.Tap(EvolutionIcon);
                Assert.That(game.Labels(), Has.Member("WinBlacksmith(Clone): CountLabel: [ff3c3c]0[-]/1"));
                game.Tap("EvolutionWin/EvolutionButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Not enough materials."));
                Assert.AreEqual(1001, sword.BaseItemIndex, "no request: the item is as it was");
                Assert.AreEqual(1f, game.TimeScale);
            }
        }
    }
}

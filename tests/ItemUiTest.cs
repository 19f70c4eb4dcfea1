using System;
using System.Linq;
using GameServer;
using Inn.Network.API.Definitions.PacketInfo;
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

        private static ServerAccount Start(ServerStandIn s, IsolatedGame game, Action<ServerAccount> give)
        {
            game.Tap("TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OkButton");
            game.Type("NameInput", "Innkeeper");
            ServerAccount account = s.Server.Accounts.Values.Single();
            give(account);
            game.Restart();
            game.Tap("TouchTheScreenTexture");
            game.Tap("CloseButton");
            Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: Innkeeper"));
            return account;
        }

        [Test]
        public void TheBlacksmithReinforcesEquipmentWithOre()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ItemInfo sword = null;
                ServerAccount account = Start(s, game, a =>
                {
                    sword = s.Server.GiveEquipment(a, 1001);
                    s.Server.GiveMisc(a, 302, 3);
                });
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
    }
}

/*
 * Drives the item, blacksmith, inventory, alchemy room and restaurant windows through IsolatedGame
 * against a ServerStandIn, and checks the labels and the server account together. Most tests use
 * Start: a first game signs up a guest, the give callback then changes that account on the server,
 * and a second game built from the first starts again and loads the given items, heroes and
 * floors. Other tests get their items by play: NewPlayerClearsTheFirstStageUntil clears the first
 * stage until a predicate on the account holds. Helpers at the end run the shared steps: a work in
 * the alchemy room or restaurant, a blacksmith modification, and the boost-button check, which
 * reads the remaining-time label.
 */
using System;
using System.Linq;
using GameServer;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;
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
        /// <summary>
        /// Object paths in the blacksmith's tab windows. Icons/0 is the first item of each list;
        /// the disassemble path is reused with Icons/1 to reach the second item.
        /// </summary>
        private const string ReinforceIcon = "ReinforceWin/inventoryController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)";
        private const string EvolutionIcon = "EvolutionWin/inventoryController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)";
        private const string ReclassifyIcon = "ReclassifyWin/inventoryController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)";
        private const string DisassembleIcon = "DisassembleWin/inventoryController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)";
        /// <summary>
        /// The {0} in these paths is the list position, filled in with string.Format; tests pass 0
        /// for the first item, 1 for the second.
        /// </summary>
        private const string InventoryIcon = "EquipListController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/{0}/StandardIcon(Clone)#1";
        private const string MiscIcon = "ConsumableListController/ListContents/AREA/InventoryRowConsumable(Clone)/Icons/{0}/StandardIcon(Clone)#1";
        /// <summary>
        /// The {0} after # is filled with the workbench argument that the tests pass.
        /// </summary>
        private const string WorkbenchStart = "ModifyWin/ListContent/AREA/ItemModifyListItem(Clone)/WorkBeginGroup/StartButton#{0}";
        /// <summary>
        /// Path of the first consumable in the catalyst selection list used by reclassify.
        /// </summary>
        private const string CatalystIcon = "inventoryController/ListContents/AREA/InventoryRowConsumable(Clone)/Icons/0/StandardIcon(Clone)";

        // A new player's start to the main UI; the server gives the account what the test needs; the game's next start on
        // the same device (a returning player's) is the one the test plays.
        private static IsolatedGame Start(ServerStandIn s, IsolatedGame first, Action<ServerAccount> give)
        {
            // Same guest sign-up as a new player. WaitForLoading then checks that the title's
            // account name reads Innkeeper.
            first.Tap("TouchTheScreenTexture");
            first.Tap("GuestButton");
            first.Tap("OKButton");
            first.Type("NameInput", "Innkeeper");
            WaitForLoading(first);
            // Single holds because the first game created the only account.
            return StartAgain(s.Server.Accounts.Values.Single(), first, give);
        }

        // The server gives the account of the first start what the test needs; the game's next start on the same device.
        private static IsolatedGame StartAgain(ServerAccount account, IsolatedGame first, Action<ServerAccount> give)
        {
            // give runs before the second game exists, so its changes are on the server when that
            // game loads the account. Tests keep the objects it creates in outer variables.
            give(account);
            // The new game is built from the first, the returning player's start on the same
            // device.
            var game = new IsolatedGame(first);
            game.Tap("TouchTheScreenTexture");
            WaitForLoading(game);
            // This CloseButton tap's result is not checked, so nothing fails here if there is
            // nothing to close.
            game.Tap("CloseButton");
            return game;
        }

        // The loading screen may still be up when the game has nothing pending for a while.
        private static void WaitForLoading(IsolatedGame game)
        {
            // Up to 100 rounds of Wait(30) while any loading-progress label is shown. The title's
            // account name must read Innkeeper afterwards, whether the loading label went away or
            // the loop ran out.
            for (int i = 0; i < 100 && game.Labels().Any(l => l.Contains("LoadingProgressValueLabel")); ++i)
                game.Wait(30);
            Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: Innkeeper"));
        }

        // A new player's hero (the shop's free summon) in the party made at the first stage's party selection: the stage is
        // cleared, then again from the world map, until the server has given what the test looks for (as the stamina allows).
        internal static ServerAccount NewPlayerClearsTheFirstStageUntil(ServerStandIn s, IsolatedGame game, Func<ServerAccount, bool> found)
        {
            // A new player with the free summon's hero. That hero is put into the party at the
            // first stage's party selection, and RightButton is then tapped.
            ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
            HeroUiTest.OpenThePartyModification(game);
            Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
            Assert.IsTrue(game.Tap("RightButton"));
            // At most six clears. found is tested before each clear, so an account that already
            // meets it plays none. The first clear enters straight from the party screen; later
            // clears go back in through Flag1 and its EnterButton before the stage's own
            // EnterButton.
            for (int clear = 0; clear < 6 && !found(account); ++clear)
            {
                if (clear > 0)
                {
                    Assert.IsTrue(game.Tap("Flag1"));
                    Assert.IsTrue(game.Tap("EnterButton"));
                }
                Assert.IsTrue(game.Tap("EnterButton"));
                // Waits with a limit of 40 for the reward label; every tap in the loop is
                // asserted, so a stage that stops early fails at once.
                DungeonTest.WaitForLabel(game, "Title: GetRewardLabel: Get the rewards", 40);
                Assert.IsTrue(game.Tap("GetRewardButton"));
                Assert.IsTrue(game.Tap("ExitButton"));
                Assert.That(game.Labels(), Has.Member("Title: DungeonLabels: Gold Mine"), "back on the world map");
            }
            // If six clears are not enough, the test fails here.
            Assert.IsTrue(found(account), "found by clearing the first stage");
            // A drag of 400 by 0 on the camera handler brings the view back to the inn before the
            // account is returned.
            Assert.IsTrue(game.Drag("CameraDragHandler", 400, 0), "back to the inn");
            return account;
        }

        // The result window adds the drops once: the inventory shows what the server holds, and the stack sells for its price.
        [Test]
        public void TheFirstStagesDropsAreCountedOnceAndSoldForTheirPrice()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Clears until any misc item has dropped. The inventory's only stack gives the
                // herb count, which the later labels and gold are checked against.
                ServerAccount account = NewPlayerClearsTheFirstStageUntil(s, game, a => a.Info.MiscItemInventory.Count > 0);
                int herbs = account.Info.MiscItemInventory.Values.Single().StackCount;
                long gold = account.Info.gold;
                Assert.IsTrue(game.Tap("MenuCategory_Management"));
                Assert.IsTrue(game.Tap("BottomTabController/TabList/2"));
                // Tab 2 of the management window lists misc items, and its count label equals the
                // stack size.
                Assert.That(game.Labels(), Has.Member("WinHeroManagement(Clone): CountLabel: " + herbs));
                Assert.IsTrue(game.Tap(string.Format(MiscIcon, 0)));
                Assert.That(game.Labels(), Has.Member("WinPopUpConsumableDetail(Clone): ItemNameLabel: Herb"), "the stack's detail");
                Assert.IsTrue(game.Tap("WinPopUpConsumableDetail(Clone)/CloseButton"));
                // In sale mode, tapping the stack selects it and confirming sells all of it at 5
                // gold each: for example, 4 herbs give 20 gold. The misc inventory is then empty.
                Assert.IsTrue(game.Tap("MiscItemSaleButton"));
                Assert.IsTrue(game.Tap(string.Format(MiscIcon, 0)));
                Assert.IsTrue(game.Tap("SalesItemObject/ConfirmSaleButton"));
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGained(Clone): AmountLabel: " + 5 * herbs));
                Assert.IsEmpty(account.Info.MiscItemInventory);
                Assert.AreEqual(gold + 5 * herbs, account.Info.gold);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // Two swords from the first stage: the hero wears the short one and takes it off for the grade's gold, the other is
        // taken apart for its ore, which reinforces the short one at the blacksmith; then it is sold.
        [Test]
        public void ASwordFromTheFirstStageIsWornReinforcedWithOreOfAnotherAndSold()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Clears until the account holds at least two equipment items whose base index is
                // not 1003, with at least one of them a 1001 item.
                ServerAccount account = NewPlayerClearsTheFirstStageUntil(s, game, a => a.Info.EquipItemInventory.Values.Count(i => i.BaseItemIndex != 1003) >= 2
                    && a.Info.EquipItemInventory.Values.Any(i => i.BaseItemIndex == 1001));
                HeroInfo knight = account.Info.HeroInventory.Values.Single();
                // sword is the first 1001 item. The equipment list shows the strongest first, so
                // the sword follows every 1002 item, and its position is stronger: for example,
                // one 1002 item puts it at index 1.
                ItemInfo sword = account.Info.EquipItemInventory.Values.First(i => i.BaseItemIndex == 1001);
                int stronger = account.Info.EquipItemInventory.Values.Count(i => i.BaseItemIndex == 1002);
                long gold = account.Info.gold;
                Assert.IsTrue(game.Tap("MenuCategory_Management"));
                Assert.IsTrue(game.Tap("HeroListController/ListScroll/ListContents/AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)#1"));
                Assert.IsTrue(game.Tap("EquipmentIconUpdater/Equipments/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap(string.Format("EquipListController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/{0}/StandardIcon(Clone)", stronger)));
                // Equipping puts that same object into weapon slot 0.
                Assert.IsTrue(game.Tap("EquipItemButton"));
                Assert.AreSame(sword, knight.EquipmentsPacked[0]);
                Assert.IsTrue(game.Tap("EquipmentIconUpdater/Equipments/0/StandardIcon(Clone)"));
                // Taking it off and paying in gold empties the slot and charges UnequipGoldCost
                // for Grade1.
                Assert.IsTrue(game.Tap("ReleaseItemButton"));
                Assert.IsTrue(game.Tap("UseGoldButton"));
                Assert.IsNull(knight.EquipmentsPacked[0]);
                Assert.AreEqual(gold - Inn.Base.Common.Constant.SharedConstants.UnequipGoldCost[(int)Rarity.Grade1], account.Info.gold);
                Assert.IsTrue(game.Tap("WinPopUpHeroDetail(Clone)/CloseButton"));
                Assert.IsTrue(game.Tap("WinHeroManagement(Clone)/CloseButton"));

                // the other sword taken apart gives ore; two reinforce the short one
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Blacksmith"));
                Assert.IsTrue(game.Tap("TabList/0"));
                // The disassemble tab's first item is taken apart, after which the server holds 2
                // of misc item 302.
                Assert.IsTrue(game.Tap(DisassembleIcon));
                Assert.IsTrue(game.Tap("DisassembleWin/ConfirmButton"));
                DungeonTest.WaitForLabel(game, "WinDisassembleResultPopUp(Clone): SubTitleLabel: Materials gained");
                Assert.AreEqual(2, GameServer.Server.MiscItemCount(account, 302));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("TabList/1"));
                Assert.IsTrue(game.Tap(ReinforceIcon));
                Assert.IsTrue(game.Tap("ReinforceWin/ReinforceButton"));
                // Each UseButton tap adds one of that material, and two are used. The result shows
                // Lv.1 and the sword's ReinforceLevel becomes 1.
                Assert.IsTrue(game.Tap("MaterialControllers/0/UseButton"));
                Assert.IsTrue(game.Tap("MaterialControllers/0/UseButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                DungeonTest.WaitForLabel(game, "WinReinforceResultPopUp(Clone): NewLevelLabel: [3fa9f5]Lv.1[-]", 20);
                Assert.AreEqual(1, sword.ReinforceLevel);
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // Cancel and close leave the blacksmith so that the management window can be
                // opened.
                Assert.IsTrue(game.Tap("WinPopUpReinforce(Clone)/CancelButton"));
                Assert.IsTrue(game.Tap("WinBlacksmith(Clone)/CloseButton"));

                // sold for its price
                gold = account.Info.gold;
                Assert.IsTrue(game.Tap("MenuCategory_Management"));
                Assert.IsTrue(game.Tap("BottomTabController/TabList/1"));
                // The reinforced sword is now the first equipment item and is named with +1. Sold
                // for 50 gold, it leaves the equipment inventory empty.
                Assert.IsTrue(game.Tap(string.Format(InventoryIcon, 0)));
                Assert.That(game.Labels(), Has.Member("WinPopUpEquipDetail(Clone): ItemNameLabel: Short Sword +1"), "its detail");
                Assert.IsTrue(game.Tap("WinPopUpEquipDetail(Clone)/CloseButton"));
                Assert.IsTrue(game.Tap("EquipmentSaleButton"));
                Assert.IsTrue(game.Tap(string.Format(InventoryIcon, 0)));
                Assert.IsTrue(game.Tap("SalesItemObject/ConfirmSaleButton"));
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGained(Clone): AmountLabel: 50"));
                Assert.IsEmpty(account.Info.EquipItemInventory);
                Assert.AreEqual(gold + 50, account.Info.gold);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheBlacksmithReinforcesEquipmentWithOre()
        {
            // Assigned by the give callback, which runs inside Start before the test body, so it
            // is set when the body reads it.
            ItemInfo sword = null;
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = Start(s, first, a =>
                {
                    // One 1001 item and three of material 302.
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
                // Two uses raise the preview to level 1. The taps are not asserted; the result
                // checks are level 1, 20 gold charged, and one of the three 302 left.
                game.Tap("MaterialControllers/0/UseButton");
                game.Tap("MaterialControllers/0/UseButton");
                Assert.That(game.Labels(), Has.Member("WinPopUpReinforce(Clone): ReinforceLevelLabelAft: [3fa9f5]1[-]"));
                game.Tap("ConfirmButton");
                DungeonTest.WaitForLabel(game, "WinReinforceResultPopUp(Clone): NewLevelLabel: [3fa9f5]Lv.1[-]", 20);
                Assert.That(game.Labels(), Has.Member("WinReinforceResultPopUp(Clone): NewLevelLabel: [3fa9f5]Lv.1[-]"));
                Assert.AreEqual(1, sword.ReinforceLevel);
                Assert.AreEqual(gold - 20, account.Info.gold);
                Assert.AreEqual(1, GameServer.Server.MiscItemCount(account, 302));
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
                    // Before the game loads the account, the sword is set to reinforce level 10
                    // and given along with a 1003 staff and one each of 301 and 304.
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
                // Evolution needs one of a material and the account has one. The sword's base
                // index becomes 1002, its reinforce level goes back to 0 and 500 gold is charged,
                // all checked in one array.
                game.Tap(EvolutionIcon);
                Assert.That(game.Labels(), Has.Member("WinBlacksmith(Clone): CountLabel: 1/1"), "the scrap it needs");
                game.Tap("EvolutionWin/EvolutionButton");
                DungeonTest.WaitForLabel(game, "WinEvolutionResultPopUp(Clone): ItemNameLabel: Long Sword");
                Assert.That(game.Labels(), Has.Member("WinEvolutionResultPopUp(Clone): ItemNameLabel: Long Sword"));
                Assert.AreEqual(new long[] { 1002, 0, gold - 500 }, new long[] { sword.BaseItemIndex, sword.ReinforceLevel, account.Info.gold });
                game.Tap("ConfirmButton");

                // reclassify (after More): the catalyst rolls the sword's inner grade (this catalyst's column gives the best)
                game.Tap("TabList/3");
                // Reclassify uses the first listed item, the sword, with the 304 catalyst at
                // 100.0%. The sword's inner grade becomes Grade6 and the catalyst count drops to
                // 0.
                game.Tap("TabList/5");
                game.Tap(ReclassifyIcon);
                game.Tap("ReclassifyWin/ReclassifyButton");
                game.Tap(CatalystIcon);
                Assert.That(game.Labels(), Has.Member("WinPopUpSelectCatalyst(Clone): Probability: 100.0%"));
                game.Tap("ConfirmButton");
                DungeonTest.WaitForLabel(game, "WinReclassifyResultPopUp(Clone): MainStatLabel: Attack  +30");
                Assert.That(game.Labels(), Has.Member("WinReclassifyResultPopUp(Clone): MainStatLabel: Attack  +30"));
                Assert.AreEqual(ItemInnerGrade.Grade6, sword.InnerGrade);
                Assert.AreEqual(0, GameServer.Server.MiscItemCount(account, 304), "the catalyst is used");
                game.Tap("ConfirmButton");
                // CancelButton leaves the reclassify window before the disassembly tab.
                game.Tap("CancelButton");

                // disassembly (Back shows it): the staff is taken apart (its drop set none: nothing back); the sword stays
                game.Tap("TabList/7");
                // The staff is second in the list, so Icons/0 becomes Icons/1. Afterwards the
                // sword's id is the only key left in the equipment inventory, whose keys are id
                // strings.
                game.Tap(DisassembleIcon.Replace("Icons/0", "Icons/1"));
                game.Tap("DisassembleWin/ConfirmButton");
                DungeonTest.WaitForLabel(game, "WinDisassembleResultPopUp(Clone): SubTitleLabel: Materials gained");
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
                    // A +10 sword and no material: the count label shows 0 of 1 with markup, the
                    // evolution button brings only a notification, and the base index stays 1001.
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
                // No message here, unlike the other tests' time-scale checks.
                Assert.AreEqual(1f, game.TimeScale);
            }
        }

        [Test]
        public void TheInventoryListsSellsAndGrows()
        {
            ItemInfo shortSword = null, longSword = null;
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = Start(s, first, a =>
                {
                    // Two swords and three of 301.
                    shortSword = s.Server.GiveEquipment(a, 1001);
                    longSword = s.Server.GiveEquipment(a, 1002);
                    s.Server.GiveMisc(a, 301, 3);
                }))
            {
                ServerAccount account = s.Server.Accounts.Values.Single();
                // Gold and gems (cash) are read before any sale or purchase.
                long gold = account.Info.gold, gems = account.Info.cash;
                game.Tap("MenuCategory_Management");
                game.Tap("BottomTabController/TabList/1");
                // Two items are held in 30 slots.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinHeroManagement(Clone): InvenSize: 2", "WinHeroManagement(Clone): InvenSizeMax: 30" }));

                // the list goes by attack, the strongest first: selling the second sells the short sword
                game.Tap("EquipmentSaleButton");
                // In sale mode, position 1 is the short sword because the list shows the strongest
                // first. It sells for 50, and the long sword's id is the only key left.
                game.Tap(string.Format(InventoryIcon, 1));
                Assert.That(game.Labels(), Has.Member("WinHeroManagement(Clone): SaleGoldValueTextLabel: 50"));
                game.Tap("SalesItemObject/ConfirmSaleButton");
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGained(Clone): AmountLabel: 50"));
                game.Tap("OKButton");
                CollectionAssert.AreEqual(new[] { longSword.Id.ToString() }, account.Info.EquipItemInventory.Keys);

                // five more slots for 65 gems
                game.Tap("EquipListController/ExtendButton");
                // Extending costs 65 gems for 5 slots: the maximum goes from 30 to 35, and
                // invensizeequip and cash are checked in one array.
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): MessageLabel: Add 5 equipment slots?"));
                game.Tap("ConfirmButton");
                Assert.That(game.Labels(), Has.Member("WinHeroManagement(Clone): InvenSizeMax: 35"));
                Assert.AreEqual(new long[] { 35, gems - 65 }, new long[] { account.Info.invensizeequip, account.Info.cash });

                // misc items: the whole stack is sold
                game.Tap("BottomTabController/TabList/2");
                game.Tap("MiscItemSaleButton");
                // Selling the stack of three 301 gives 30 gold, so gold ends 50 + 30 = 80 above
                // the starting amount.
                game.Tap(string.Format(MiscIcon, 0));
                game.Tap("SalesItemObject/ConfirmSaleButton");
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGained(Clone): AmountLabel: 30"));
                Assert.IsEmpty(account.Info.MiscItemInventory);
                Assert.AreEqual(gold + 50 + 30, account.Info.gold);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheBlacksmithModifiesOptions()
        {
            ItemInfo sword = null, staff = null;
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = Start(s, first, a =>
                {
                    sword = s.Server.GiveEquipment(a, 1001);
                    staff = s.Server.GiveEquipment(a, 1003);
                    // A chained assignment gives option slot 0 of both items the option 1 with
                    // value 7.
                    sword.Options[0] = staff.Options[0] = 1;
                    sword.OptionValues[0] = staff.OptionValues[0] = 7;
                    s.Server.GiveMisc(a, 302, 2);
                    // Two heroes of the same Knight1 name and one Mage1.
                    s.Server.HireHero(a, "Knight1");
                    s.Server.HireHero(a, "Knight1");
                    s.Server.HireHero(a, "Mage1");
                }))
            {
                ServerAccount account = s.Server.Accounts.Values.Single();
                long gold = account.Info.gold;
                // A drag of 0 by -800 on the camera moves up the floors; the drag itself is
                // asserted.
                Assert.IsTrue(game.Drag("CameraDragHandler", 0, -800), "up the inn's floors to the blacksmith's: its workers' heads show");
                game.Tap("MenuCategory_Inn");
                game.Tap("MenuItem_Blacksmith");
                game.Tap("TabList/3");

                // a knight and the mage picked (the second knight, of the first one's line, is not taken), then the knight alone: the
                // window shows one worker
                game.Tap(string.Format(WorkbenchStart, 1));
                // The first item of the list is chosen for workbench 1.
                game.Tap("SelectEquipmentButton");
                game.Tap(string.Format(InventoryIcon, 0));
                game.Tap("ConfirmButton");
                // Two hero selections in a row: the first taps heroes 0, 1 and 2, the second only
                // hero 0. The window ends with an icon in slot 0 and none in slot 1.
                foreach (int[] heroes in new[] { new[] { 0, 1, 2 }, new[] { 0 } })
                {
                    game.Tap("SelectHeroButton");
                    foreach (int hero in heroes)
                        game.Tap(string.Format("HeroCandidates/ListContents/AREA/InventoryRowHero(Clone)/Icons/{0}/StandardIcon(Clone)#1", hero));
                    game.Tap("ConfirmButton");
                }
                Assert.IsNotNull(game.Find("HeroIcons/IconHolders/0/Icon/HeroIconControl/FaceIconTexture"));
                Assert.IsNull(game.Find("HeroIcons/IconHolders/1/Icon/HeroIconControl/FaceIconTexture"));
                // Cancel leaves the selection without starting any work.
                game.Tap("CancelButton");

                // begin on the first workbench: the sword, whose blacksmith points show before a worker is picked, a knight with them
                BeginModify(game, 1, 0, 0, "RequiredBlacksmithPointLabel: [ff3c3c]0[-]/10");
                // This first BeginModify call checked that the blacksmith-point label reads 0 of
                // 10 before a worker is picked. The work takes 100 gold and one of the two 302.
                Assert.IsTrue(sword.IsModifying);
                Assert.AreEqual(gold - 100, account.Info.gold);
                Assert.AreEqual(1, GameServer.Server.MiscItemCount(account, 302));

                // a worker's boost button comes up now and then: it takes 30 seconds off
                UTCDateTime finish = account.Info.BlacksmithWorkInfo.Values.Single().FinishTime;
                // The single work's finish time is read first. The boost button is tried up to 100
                // times with Wait(60) after each failure, and tapping it moves the finish exactly
                // 30 seconds earlier.
                for (int i = 0; i < 100 && !game.Tap("ButtonIndicator_BoostModifyItem(Clone)"); ++i)
                    game.Wait(60);
                Assert.AreEqual(-30, (account.Info.BlacksmithWorkInfo.Values.Single().FinishTime - finish).TotalSeconds);

                // the staff on the second workbench, with the other knight
                game.Tap("TabList/3");
                // Tab 3 again, then item 1 and hero 1, with the same workbench argument 1.
                BeginModify(game, 1, 1, 1);
                Assert.IsTrue(staff.IsModifying);

                // the sword finished at once for gems: the result shows the new options
                game.Tap("InPorgressButtonGroup/InstantCompleteButton#1");
                // Instant completion of the first work in progress, then confirmation. The result
                // names the sword and the sword is no longer modifying.
                game.Tap("ConfirmButton");
                DungeonTest.WaitForLabel(game, "WinModifyItemOptionResult(Clone): ItemNameLabel: [3fa9f5]Short Sword[-] modified");
                Assert.That(game.Labels(), Has.Member("WinModifyItemOptionResult(Clone): ItemNameLabel: [3fa9f5]Short Sword[-] modified"));
                Assert.IsFalse(sword.IsModifying);
                game.Tap("ConfirmButton");

                // the staff's work is given up: the staff is free again
                game.Tap("InPorgressButtonGroup/CancelButton#1");
                // Cancelling the remaining work warns that nothing is returned. After OK the staff
                // is free and the server holds no work.
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Cancel the modification? The gold and materials are not returned."));
                game.Tap("OKButton");
                Assert.IsFalse(staff.IsModifying);
                Assert.IsEmpty(account.Info.BlacksmithWorkInfo);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The hero of a new player's free summon; the items come on the next start.
        [Test]
        public void AHeroEquipsAndTakesOffAnItem()
        {
            // Both are assigned in the give callback before the second start.
            ItemInfo sword = null;
            HeroInfo knight = null;
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = StartAgain(HeroUiTest.NewUserWithAHero(s, first), first, a =>
                {
                    // The free summon's hero, the account's only hero.
                    knight = a.Info.HeroInventory.Values.Single();
                    // A 1001 item and a 1002 item; sword holds the 1002 one.
                    s.Server.GiveEquipment(a, 1001);
                    sword = s.Server.GiveEquipment(a, 1002);
                    // Gold is set to 100000 on the server, and the unequip cost is then checked
                    // against the amount read at the start of the body.
                    a.Info.gold = 100000;
                }))
            {
                ServerAccount account = s.Server.Accounts.Values.Single();
                long gold = account.Info.gold;
                game.Tap("MenuCategory_Management");
                game.Tap("HeroListController/ListScroll/ListContents/AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)#1");

                // the weapon slot lists the free weapons, the strongest first
                game.Tap("EquipmentIconUpdater/Equipments/0/StandardIcon(Clone)");
                // The first entry in the weapon list is the 1002 item, named Long Sword. Equipping
                // removes its id from the inventory.
                game.Tap("EquipListController/ListContents/AREA/InventoryRowEquip(Clone)/Icons/0/StandardIcon(Clone)");
                Assert.That(game.Labels(), Has.Member("WinPopUpHeroDetailEquipItemControl(Clone): ItemNameLabel: Long Sword"));
                game.Tap("EquipItemButton");
                Assert.AreSame(sword, knight.EquipmentsPacked[0]);
                Assert.IsFalse(account.Info.EquipItemInventory.ContainsKey(sword.Id.ToString()));

                // taken off for the grade's gold
                game.Tap("EquipmentIconUpdater/Equipments/0/StandardIcon(Clone)");
                // Taking it off and paying in gold returns it to the inventory and charges
                // UnequipGoldCost for Grade2.
                game.Tap("ReleaseItemButton");
                game.Tap("UseGoldButton");
                Assert.IsNull(knight.EquipmentsPacked[0]);
                Assert.IsTrue(account.Info.EquipItemInventory.ContainsKey(sword.Id.ToString()));
                Assert.AreEqual(gold - Inn.Base.Common.Constant.SharedConstants.UnequipGoldCost[(int)Rarity.Grade2], account.Info.gold);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheAlchemyRoomMakesAPotion()
        {
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = Start(s, first, a =>
                {
                    // One hired knight and two of 301.
                    s.Server.HireHero(a, "Knight1");
                    s.Server.GiveMisc(a, 301, 2);
                    // the alchemy room: a floor a main quest opens, built here
                    a.Info.LevelInventory["900"] = new LevelInfo { InstanceID = 900, SpecName = "Shop_01", floor = a.Info.LevelInventory.Count + 1, Level = 1 };
                }))
            {
                // Gold is read after the second start, so the 100 gold of the first work is
                // measured alone.
                ServerAccount account = s.Server.Accounts.Values.Single();
                long gold = account.Info.gold;
                // A drag of 0 by -1600 reaches the added floor at the top.
                Assert.IsTrue(game.Drag("CameraDragHandler", 0, -1600), "up the inn's floors to the alchemy room, the top one: its workers' heads show");
                game.Tap("MenuCategory_Inn");
                game.Tap("MenuItem_AlchemyRoom");
                Assert.That(game.Labels(), Has.Member("WinAlchemyRoom(Clone): TargetItemName: Potion"));

                // a knight makes it for the recipe's gold and fodder; finished at once for gems
                StartWork(game);
                // After StartWork, one production runs, and 100 gold and one of the two 301 are
                // taken.
                Assert.AreEqual(1, account.Info.AlchemyProductionInfo.Count);
                Assert.AreEqual(gold - 100, account.Info.gold);
                Assert.AreEqual(1, GameServer.Server.MiscItemCount(account, 301));
                // The finish time is passed as a lambda so that TapBoostButton can read it both
                // before and after the tap.
                TapBoostButton(game, "ButtonIndicator_BoostAlchemy(Clone)", () => account.Info.AlchemyProductionInfo.Values.Single().FinishTime);
                game.Tap("InProgressButtonGroup/InstantCompleteButton");
                game.Tap("ConfirmButton");
                Assert.IsEmpty(account.Info.AlchemyProductionInfo);
                // Instant completion empties the production list and gives one 306.
                Assert.AreEqual(1, GameServer.Server.MiscItemCount(account, 306));

                // the next one is stopped: nothing is made
                StartWork(game);
                // The second StartWork uses the last 301. Cancelling gives nothing back: 301 is at
                // 0 and 306 stays at 1.
                game.Tap("InProgressButtonGroup/CancelButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Stop the work? The gold and materials are not returned."));
                game.Tap("OKButton");
                Assert.IsEmpty(account.Info.AlchemyProductionInfo);
                Assert.AreEqual(0, GameServer.Server.MiscItemCount(account, 301));
                Assert.AreEqual(1, GameServer.Server.MiscItemCount(account, 306));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheRestaurantCooksFood()
        {
            using (var s = new ServerStandIn())
            using (var first = new IsolatedGame())
            using (var game = Start(s, first, a =>
                {
                    // Same setup as the alchemy test. Here a LevelInfo with instance id 901 is
                    // added on the top floor.
                    s.Server.HireHero(a, "Knight1");
                    s.Server.GiveMisc(a, 301, 2);
                    // the restaurant: a floor a main quest opens, built here
                    a.Info.LevelInventory["901"] = new LevelInfo { InstanceID = 901, SpecName = "Restaurant_01", floor = a.Info.LevelInventory.Count + 1, Level = 1 };
                }))
            {
                ServerAccount account = s.Server.Accounts.Values.Single();
                long gold = account.Info.gold;
                Assert.IsTrue(game.Drag("CameraDragHandler", 0, -1600), "up the inn's floors to the restaurant, the top one: its workers' heads show");
                game.Tap("MenuCategory_Inn");
                game.Tap("MenuItem_Restaurant");
                // The restaurant's first recipe shows an output of x2 ~ x2.
                Assert.That(game.Labels(), Has.Member("WinRestaurant(Clone): TargetItemName: Food (x2 ~ x2)"));

                // a knight cooks two for the recipe's gold and fodder; finished at once for gems
                StartWork(game);
                Assert.AreEqual(1, account.Info.RestaurantProductionInfo.Count);
                Assert.AreEqual(gold - 100, account.Info.gold);
                TapBoostButton(game, "ButtonIndicator_BoostCook(Clone)", () => account.Info.RestaurantProductionInfo.Values.Single().FinishTime);
                game.Tap("InProgressButtonGroup/InstantCompleteButton");
                game.Tap("ConfirmButton");
                Assert.IsEmpty(account.Info.RestaurantProductionInfo);
                // One cook gives two of 305, and the result label reads x2.
                Assert.AreEqual(2, GameServer.Server.MiscItemCount(account, 305));
                Assert.That(game.Labels(), Has.Member("WinPopUpCookResult(Clone): ItemNameLabel: Food x2 cooked"));
                game.Tap("ConfirmButton");

                // the next one is stopped: nothing is cooked
                StartWork(game);
                // Cancelling the second cook uses the last 301 and gives nothing back, so 305
                // stays at 2.
                game.Tap("InProgressButtonGroup/CancelButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Stop cooking? The gold and materials are not returned."));
                game.Tap("OKButton");
                Assert.IsEmpty(account.Info.RestaurantProductionInfo);
                Assert.AreEqual(0, GameServer.Server.MiscItemCount(account, 301));
                Assert.AreEqual(2, GameServer.Server.MiscItemCount(account, 305));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A worker's boost button comes up now and then: it takes 30 seconds off the work and its window's remaining time.
        private static void TapBoostButton(IsolatedGame game, string button, Func<UTCDateTime> finish)
        {
            // The finish time and the shown remaining time are both read before any wait.
            UTCDateTime before = finish();
            TimeSpan shown = RemainingTime(game);
            // Up to 100 tries at the button, with Wait(60) after each failure.
            for (int i = 0; i < 100 && !game.Tap(button); ++i)
                game.Wait(60);
            Assert.AreEqual(-30, (finish() - before).TotalSeconds);
            // Less than or equal, because time also passes during the waits: for example, a shown
            // 00:05:00 must now read 00:04:30 or less.
            Assert.That(RemainingTime(game), Is.LessThanOrEqualTo(shown - TimeSpan.FromSeconds(30)));
        }

        private static TimeSpan RemainingTime(IsolatedGame game)
        {
            // Single throws unless exactly one label contains the marker. The last space-separated
            // token of that label is parsed with TimeSpan.Parse, for example 00:04:30.
            return TimeSpan.Parse(game.Labels().Single(l => l.Contains(": RemainingTimeLabel: ")).Split(' ').Last());
        }

        // A work of the list's first recipe by the first hero of the candidates (the alchemy room's and the restaurant's).
        private static void StartWork(IsolatedGame game)
        {
            // Start, the first hero candidate, then confirm. No result is checked here; callers
            // check the production lists.
            game.Tap("StartGroup/StartButton");
            game.Tap("HeroController/ListContents/AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)#1");
            game.Tap("ConfirmButton");
        }

        // A modify work on the free workbench of that order: that item of the list, that hero of the list; the window's label
        // the item shows, if given.
        private static void BeginModify(IsolatedGame game, int workbench, int item, int hero, string itemLabel = null)
        {
            // workbench fills the # number of WorkbenchStart, and item fills the list position of
            // InventoryIcon.
            game.Tap(string.Format(WorkbenchStart, workbench));
            game.Tap("SelectEquipmentButton");
            game.Tap(string.Format(InventoryIcon, item));
            game.Tap("ConfirmButton");
            // When itemLabel is null, the selection window is not checked.
            if (itemLabel != null)
                Assert.That(game.Labels(), Has.Member("WinModifyItemOptionTargetSelection(Clone): " + itemLabel));
            game.Tap("SelectHeroButton");
            game.Tap(string.Format("HeroCandidates/ListContents/AREA/InventoryRowHero(Clone)/Icons/{0}/StandardIcon(Clone)#1", hero));
            game.Tap("ConfirmButton");
            // A second ConfirmButton follows the hero pick's. After the Wait(100), callers expect
            // the item to be modifying.
            game.Tap("ConfirmButton");
            game.Wait(100);
        }
    }
}

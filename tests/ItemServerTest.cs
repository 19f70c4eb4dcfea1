using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    [TestFixture]
    public class ItemServerTest
    {
        /// <summary>
        /// Extends inventories against the gem balance and the size cap, then sells equipment and
        /// misc items, including a sale refused because one item is worn by a hero.
        /// </summary>
        [Test]
        public void InventoryExtendAndSales()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                // The callback d is called with null on success; p.Call reports whether it was
                // reached rather than refused.
                Assert.IsTrue(p.Call(d => s.Network.Inventory.Extend(InventoryType.Equipment, () => d(null))));
                // One extension adds 5 equipment slots and costs 65 of the new account's 100 gems,
                // leaving 35.
                Assert.AreEqual(new long[] { GameServer.Server.NewAccountInventorySize + 5, 100 - 65 }, new[] { p.Info.invensizeequip, p.Info.cash });
                // The 35 gems left are too few for a second extension, here of the hero inventory.
                Assert.AreEqual(ServerFailureType.NotEnoughGem, p.Refused(d => s.Network.Inventory.Extend(InventoryType.Hero, () => d(null))));
                // Raising the material inventory size to 150 by hand makes the Misc extension hit
                // the size cap.
                p.Info.invensizematerial = 150;
                Assert.AreEqual(ServerFailureType.MaxInventorySpace, p.Refused(d => s.Network.Inventory.Extend(InventoryType.Misc, () => d(null))));

                // Two copies of spec 1001: one stays in the inventory, the other is put on a hero
                // by hand.
                ItemInfo sword = s.Server.GiveEquipment(p.Account, 1001), worn = s.Server.GiveEquipment(p.Account, 1001);
                // Wearing is faked by writing the hero's first packed slot and removing the item
                // from the inventory key, which is its id as a string.
                p.Hire("Knight1").EquipmentsPacked[0] = worn;
                p.Info.EquipItemInventory.Remove(worn.Id.ToString());
                s.Server.GiveMisc(p.Account, 301, 4);
                // A sale list containing a worn item is refused as a whole; the next line's sale
                // of the sword alone succeeds, so this refusal did not sell it.
                Assert.AreEqual(ServerFailureType.MaterialAlreadyOwnByHero, p.Refused(d => s.Network.Inventory.SaleEquipments(new[] { sword.Id, worn.Id }, () => d(null))));
                Assert.IsTrue(p.Call(d => s.Network.Inventory.SaleEquipments(new[] { sword.Id }, () => d(null))));
                // Sells 3 of the 4 units of spec 301, leaving a stack of 1.
                var sale = new SaleInventoryMiscItemsRequestInfo { MiscItemUniqueIndexList = new[] { 301 }, MiscItemCountList = new[] { 3 } };
                Assert.IsTrue(p.Call(d => s.Network.Inventory.SaleMiscItems(sale, () => d(null))));
                // Worked total: 20000 starting gold + 50 for the sword + 30 for the three misc
                // units.
                Assert.AreEqual(20000 + 50 + 30, p.Info.gold);
                // The identical request now asks for 3 units while only 1 remains.
                Assert.AreEqual(ServerFailureType.NotEnoughItemCount, p.Refused(d => s.Network.Inventory.SaleMiscItems(sale, () => d(null))));
                var refreshed = p.Call<InventoryRefreshResultInfo>(d => s.Network.Inventory.RefreshInventory(InventoryType.Misc, r => d(r)));
                // The refreshed Misc inventory holds a single stack with 4 - 3 = 1 unit; Single
                // throws if there is not exactly one stack.
                Assert.AreEqual(1, refreshed.ItemInventory.Values.Single().StackCount);
            }
        }

        /// <summary>
        /// Equips by passing a per-slot list of item ids where 0 means an empty slot, then takes
        /// the item off for a gold price.
        /// </summary>
        [Test]
        public void EquipAndUnequip()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                HeroInfo hero = p.Hire("Knight1");
                ItemInfo sword = s.Server.GiveEquipment(p.Account, 1001), staff = s.Server.GiveEquipment(p.Account, 1003);
                // The sword at list index 1 is in the wrong slot type; index 0 is the slot it
                // fits.
                Assert.AreEqual(ServerFailureType.ItemSlotType, p.Refused(d => s.Network.Item.Equip(hero.InstanceID, new List<long> { 0, sword.Id }, () => d(null))));
                // Spec 1003 does not fit Knight1's class, even in slot 0.
                Assert.AreEqual(ServerFailureType.ItemClassType, p.Refused(d => s.Network.Item.Equip(hero.InstanceID, new List<long> { staff.Id }, () => d(null))));
                Assert.IsTrue(p.Call(d => s.Network.Item.Equip(hero.InstanceID, new List<long> { sword.Id, 0, 0, 0, 0, 0 }, () => d(null))));
                Assert.AreEqual(sword.Id, hero.EquipmentsPacked[0].Id);
                Assert.IsFalse(p.Info.EquipItemInventory.ContainsKey(sword.Id.ToString()));

                // Unequip takes hero, slot and an offered gold amount: 0 is refused as not enough
                // and 100 as an invalid amount.
                Assert.AreEqual(ServerFailureType.NotEnoughMaterial, p.Refused(d => s.Network.Item.Unequip(hero.InstanceID, 0, 0, () => d(null))));
                Assert.AreEqual(ServerFailureType.InvalidMoneyAmount, p.Refused(d => s.Network.Item.Unequip(hero.InstanceID, 0, 100, () => d(null))));
                // Offering 20000 succeeds and spends all of the 20000 starting gold, so the
                // balance drops to 0.
                Assert.IsTrue(p.Call(d => s.Network.Item.Unequip(hero.InstanceID, 0, 20000, () => d(null))));
                Assert.AreEqual(0, p.Info.gold);
                Assert.IsNull(hero.EquipmentsPacked[0]);
                // The slot is now empty, so taking it off again is refused for the slot index.
                Assert.AreEqual(ServerFailureType.InvalidEquipSlotIndex, p.Refused(d => s.Network.Item.Unequip(hero.InstanceID, 0, 0, () => d(null))));
            }
        }

        /// <summary>
        /// Runs a blacksmith chain on one sword: reinforce with spec 302, evolve after reaching
        /// level 10, reclassify a second sword with catalyst 304, then disassemble both.
        /// </summary>
        [Test]
        public void BlacksmithReinforceEvolveReclassifyDisassemble()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                ItemInfo sword = s.Server.GiveEquipment(p.Account, 1001);
                s.Server.GiveMisc(p.Account, 302, 3);
                // Three units of 302 cost 30 gold and give level 1 with 10 points.
                var reinforce = p.Call<ReinforceEquipmentPermitInfo>(d => s.Network.Item.Reinforce(sword.Id, new Dictionary<int, int> { { 302, 3 } }, r => d(r)));
                Assert.AreEqual(new[] { 30, 1, 10 }, new[] { reinforce.usedGold, reinforce.Level, reinforce.Point });
                // All three 302 units were used, so another one is missing.
                Assert.AreEqual(ServerFailureType.NotEnoughMaterial, p.Refused(d => s.Network.Item.Reinforce(sword.Id, new Dictionary<int, int> { { 302, 1 } }, r => d(r))));
                // Spec 301 is refused as the wrong material even though the account holds none
                // yet.
                Assert.AreEqual(ServerFailureType.InvalidMaterial, p.Refused(d => s.Network.Item.Reinforce(sword.Id, new Dictionary<int, int> { { 301, 1 } }, r => d(r))));

                Assert.AreEqual(ServerFailureType.ReinforceLevelIsLow, p.Refused(d => s.Network.Item.Evolution(sword.Id, r => d(r))));
                // Level 10 is set directly; evolution then still needs one unit of 301.
                sword.ReinforceLevel = 10;
                Assert.AreEqual(ServerFailureType.NotEnoughMaterial, p.Refused(d => s.Network.Item.Evolution(sword.Id, r => d(r))));
                s.Server.GiveMisc(p.Account, 301, 1);
                ItemInfo evolved = p.Call<ItemInfo>(d => s.Network.Item.Evolution(sword.Id, r => d(r)));
                // Evolution turns 1001 into 1002 and resets the reinforce level to 0.
                Assert.AreEqual(new[] { 1002, 0 }, new[] { evolved.BaseItemIndex, evolved.ReinforceLevel });
                // Worked total: 20000 - 30 for reinforcing - 500 for evolving.
                Assert.AreEqual(20000 - 30 - 500, p.Info.gold);

                s.Server.GiveMisc(p.Account, 304, 1);
                ItemInfo plain = s.Server.GiveEquipment(p.Account, 1001);
                var request = new ReclassifyRequestInfo { ItemInstanceID = plain.Id, CatalystSpecIndex = 304 };
                // The single catalyst 304 sets the fresh sword's inner grade to SR.
                Assert.AreEqual(ItemInnerGrade.SR, p.Call<ItemInfo>(d => s.Network.Item.Reclassify(request, r => d(r))).InnerGrade);
                // The catalyst was used up, so the same request lacks material.
                Assert.AreEqual(ServerFailureType.NotEnoughMaterial, p.Refused(d => s.Network.Item.Reclassify(request, r => d(r))));

                var result = p.Call<DisassembledEquipmentsInfo>(d => s.Network.Item.Disassemble(new List<long> { plain.Id, evolved.Id }, r => d(r)));
                // Disassembling both items yields one merged entry of 4 units of 302.
                Assert.AreEqual(new Dictionary<int, int> { { 302, 4 } }, result.ResultMaterials);
                Assert.IsEmpty(p.Info.EquipItemInventory);
                // The item no longer exists after disassembly, so its id is invalid.
                Assert.AreEqual(ServerFailureType.InvalidItemId, p.Refused(d => s.Network.Item.Disassemble(new List<long> { plain.Id }, r => d(r))));
            }
        }

        /// <summary>
        /// Runs the modify work on a blacksmith workbench: the refusals of begin, then boost, done,
        /// and a cancel of a second work.
        /// </summary>
        [Test]
        public void ModifyWorkOnAWorkbench()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                p.Room("Blacksmith_01");
                HeroInfo smith = p.Hire("Knight1"), other = p.Hire("Knight1");
                ItemInfo sword = s.Server.GiveEquipment(p.Account, 1001);
                // Option 0 is given a value before modification; the result later checks option 0.
                sword.Options[0] = 1;
                sword.OptionValues[0] = 5;
                s.Server.GiveMisc(p.Account, 302, 2);
                var begin = new ModifyWorkBeginRequestInfo { ItemInstanceID = sword.Id, WorkbenchIndex = 0, WorkersID = new List<long> { smith.InstanceID } };
                // A one-entry OptionFixedStatus is refused for its count; the refusal leaves the
                // workbench free, because the next begin succeeds.
                Assert.AreEqual(ServerFailureType.ItemOptionFix_InvalidCount, p.Refused(d => s.Network.Item.ModifyBegin(new ModifyWorkBeginRequestInfo { ItemInstanceID = sword.Id, WorkbenchIndex = 0, OptionFixedStatus = new[] { true }, WorkersID = begin.WorkersID }, r => d(r))));
                ModifyWorkInfo work = p.Call<ModifyWorkInfo>(d => s.Network.Item.ModifyBegin(begin, r => d(r)));
                Assert.AreEqual(100, work.UsedGold);
                // While the work runs, the sword is marked as modifying, so beginning again on it
                // fails on ownership.
                Assert.IsTrue(sword.IsModifying);
                Assert.AreEqual(ServerFailureType.ItemOwnership, p.Refused(d => s.Network.Item.ModifyBegin(begin, r => d(r))));
                // A fresh sword on the busy workbench 0 is refused for the occupied bench.
                begin.ItemInstanceID = s.Server.GiveEquipment(p.Account, 1001).Id;
                Assert.AreEqual(ServerFailureType.ItemModify_OccupiedWorkbench, p.Refused(d => s.Network.Item.ModifyBegin(begin, r => d(r))));
                begin.WorkbenchIndex = 1;
                // Workbench 1 with no workers has no blacksmith points to run the work.
                begin.WorkersID = new List<long>();
                Assert.AreEqual(ServerFailureType.ItemModify_NotEnoughBlacksmithPoint, p.Refused(d => s.Network.Item.ModifyBegin(begin, r => d(r))));

                Assert.IsTrue(p.Call(d => s.Network.Item.ModifyBoost(new ModifyWorkBoostRequestInfo { WorkID = work.InstanceID }, () => d(null))));
                // The boost moves the stored finish time 30 seconds earlier than the finish time
                // in the begin result.
                Assert.AreEqual(-30, (p.Info.BlacksmithWorkInfo[work.InstanceID].FinishTime - work.FinishTime).TotalSeconds);
                Assert.AreEqual(2, p.Info.BoostTimeController[BoostWorkType.ItemModify].Count);
                var done = new ModifyWorkDoneRequestInfo { WorkID = work.InstanceID };
                Assert.AreEqual(ServerFailureType.FinishTimeIsNotYetCome, p.Refused(d => s.Network.Item.ModifyDone(done, r => d(r))));
                // Moving the finish time to now lets the done request pass the time check.
                p.Info.BlacksmithWorkInfo[work.InstanceID].FinishTime = UTCDateTime.Now;
                var modified = p.Call<ModifyWorkDonePermitInfo>(d => s.Network.Item.ModifyDone(done, r => d(r)));
                // The modified option 0 comes back as 1 or 2.
                Assert.Contains(modified.Modified.Options[0], new[] { 1, 2 });
                Assert.IsFalse(sword.IsModifying);
                Assert.AreEqual(12, smith.BlacksmithPoint);

                // A second work with the other hero is begun and cancelled; the cancelled work no
                // longer exists for a second cancel.
                begin.WorkersID = new List<long> { other.InstanceID };
                work = p.Call<ModifyWorkInfo>(d => s.Network.Item.ModifyBegin(begin, r => d(r)));
                Assert.IsTrue(p.Call(d => s.Network.Item.ModifyCancel(new ModifyWorkCancelRequestInfo { WorkID = work.InstanceID }, () => d(null))));
                Assert.AreEqual(ServerFailureType.ItemModify_NoSuchWork, p.Refused(d => s.Network.Item.ModifyCancel(new ModifyWorkCancelRequestInfo { WorkID = work.InstanceID }, () => d(null))));
            }
        }

        /// <summary>
        /// Starts, boosts and finishes an alchemy work, then shows a restaurant work's refusals and
        /// cancel, with the gold both starts cost.
        /// </summary>
        [Test]
        public void AlchemyAndRestaurantWorks()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                p.Room("Alchemy_01");
                p.Room("Restaurant_01");
                HeroInfo alchemist = p.Hire("Knight1"), cook = p.Hire("Knight1");
                s.Server.GiveMisc(p.Account, 301, 2);
                var potion = p.Call<AlchemyProductionInfo>(d => s.Network.Alchemy.StartProduction(new StartAlchemyProductionRequestInfo { SpecIndex = 1, WorkersID = new List<long> { alchemist.InstanceID } }, r => d(r)));
                // A hero already working cannot start another production.
                Assert.AreEqual(ServerFailureType.BusyHero, p.Refused(d => s.Network.Alchemy.StartProduction(new StartAlchemyProductionRequestInfo { SpecIndex = 1, WorkersID = new List<long> { alchemist.InstanceID } }, r => d(r))));
                p.Call<AlchemyProductInfo>(d => s.Network.Alchemy.BoostProduction(new BoostAlchemyProductionRequestInfo { WorkInstanceID = potion.InstanceID }, r => d(r)));
                // Completing before the finish time costs gems, as the two asserts below show: the
                // gem balance drops from 100 by UseGem, which is above zero.
                var product = p.Call<AlchemyProductInfo>(d => s.Network.Alchemy.CompleteProduction(new CompleteAlchemyProductionRequestInfo { WorkInstanceID = potion.InstanceID }, r => d(r)));
                Assert.AreEqual(new[] { 306, 1 }, new[] { product.ResultProduct.BaseItemIndex, product.ResultProduct.StackCount });
                Assert.AreEqual(100 - product.UseGem, p.Info.cash);
                Assert.Greater(product.UseGem, 0);
                Assert.AreEqual(13, alchemist.AlchemyPoint);

                var cooking = new StartRestaurantProductionRequestInfo { RestaurantSpecIndex = 1, WorkersID = new List<long> { cook.InstanceID } };
                var meal = p.Call<RestaurantProductionInfo>(d => s.Network.Restaurant.StartProduction(cooking, r => d(r)));
                // The same restaurant request is refused while its production exists.
                Assert.AreEqual(ServerFailureType.AlreadyStarted, p.Refused(d => s.Network.Restaurant.StartProduction(cooking, r => d(r))));
                p.Info.RestaurantProductionInfo[meal.InstanceID].FinishTime = UTCDateTime.Now;    // a finished work is not boosted
                Assert.AreEqual(ServerFailureType.InvalidBoostRequest_Cook, p.Refused(d => s.Network.Restaurant.BoostProduction(new BoostRestaurantProductionRequestInfo { WorkInstanceID = meal.InstanceID }, r => d(r))));
                // After the cancel the production is gone, so a boost finds no production.
                p.Call<RestaurantProductInfo>(d => s.Network.Restaurant.CancelProduction(new CompleteRestaurantProductionRequestInfo { WorkInstanceID = meal.InstanceID }, r => d(r)));
                Assert.AreEqual(ServerFailureType.NoProductionInfo, p.Refused(d => s.Network.Restaurant.BoostProduction(new BoostRestaurantProductionRequestInfo { WorkInstanceID = meal.InstanceID }, r => d(r))));
                // Each start used one of the two units of 301, so a third start lacks material.
                Assert.AreEqual(ServerFailureType.NotEnoughMaterial, p.Refused(d => s.Network.Restaurant.StartProduction(cooking, r => d(r))));
                // Worked total: two starts at 100 gold each; the cancel returns nothing.
                Assert.AreEqual(20000 - 200, p.Info.gold);
            }
        }

        /// <summary>
        /// Consigns two items to a store room, lets a visiting hero buy one, then closes the store
        /// for the income.
        /// </summary>
        [Test]
        public void StoreSellsToVisitingHeroes()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                long store = p.Room("Store_01").InstanceID;
                ItemInfo sword = s.Server.GiveEquipment(p.Account, 1001), other = s.Server.GiveEquipment(p.Account, 1001);
                var sell = new SellEquipmentsRequestInfo { StoreLevelId = store, EquipmentIdsToSell = new List<long> { sword.Id, other.Id } };
                // A StoreLevelId that is not one of the player's store rooms cannot be used.
                Assert.AreEqual(ServerFailureType.Store_NotUsable, p.Refused(d => s.Network.Store.RegisterEquipmentsToSell(new SellEquipmentsRequestInfo { StoreLevelId = 7 }, r => d(r))));
                Assert.AreEqual(new[] { sword.Id, other.Id }, p.Call<ConsignmentSaleInfo>(d => s.Network.Store.RegisterEquipmentsToSell(sell, r => d(r))).ProductsOnSale);
                Assert.AreEqual(ServerFailureType.Store_AlreadySelling, p.Refused(d => s.Network.Store.RegisterEquipmentsToSell(sell, r => d(r))));

                var buy = new BuyEquipmentByHeroRequestInfo { StoreLevelId = store, TargetItemId = sword.Id, BuyerHeroId = 77 };
                // The buyer hero id is passed through into the sale record.
                Assert.AreEqual(77, p.Call<SoldEquipmentToHeroInfo>(d => s.Network.Store.BuyEquipmentByHero(buy, r => d(r))).SoldInfo.BuyerId);
                Assert.AreEqual(ServerFailureType.Store_NotForSale, p.Refused(d => s.Network.Store.BuyEquipmentByHero(buy, r => d(r))));
                // Closing pays the 50 gold for the one sold item: 20000 + 50 = 20050.
                Assert.AreEqual(50, p.Call<IncomeResultInfo>(d => s.Network.Store.CloseStore(new CloseStoreRequestInfo { StoreLevelId = store }, r => d(r))).EarnedGold);
                Assert.AreEqual(20050, p.Info.gold);
                // The unsold item stays in the equipment inventory and the sold one is gone.
                Assert.AreEqual(new[] { other.Id.ToString() }, p.Info.EquipItemInventory.Keys);
                Assert.AreEqual(ServerFailureType.Store_NotOpen, p.Refused(d => s.Network.Store.CloseStore(new CloseStoreRequestInfo { StoreLevelId = store }, r => d(r))));
            }
        }
    }
}

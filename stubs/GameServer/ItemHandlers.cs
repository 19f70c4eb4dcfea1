// Stand-in for the game server: the inventories (/inventory/...) and a hero's equipment and the blacksmith's
// reinforce, evolution, reclassify and disassemble (/item/...).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.HeroManagement;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.ItemGen;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        private const int MaxItemReinforceLevel = 10;

        /// <summary>The slots a new account's equipment and misc item inventories have (six of the client's rows of five).</summary>
        public const int NewAccountInventorySize = 30;

        private void RegisterItemHandlers()
        {
            // Five more slots for 65 gems, up to 150.
            handlers["/inventory/extend"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                InventoryType type = request.Read<ExtendInventoryRequestInfo>().TargetInventoryType;
                AccountInfo info = account.Info;
                int size = type == InventoryType.Hero ? info.invenSizeHero : type == InventoryType.Equipment ? info.invensizeequip : info.invensizematerial;
                if (size >= SharedConstants.InventoryMaxSize)
                    throw new Refusal(ServerFailureType.MaxInventorySpace);
                PayGem(account, SharedConstants.InventoryExtendGemCost);
                size += SharedConstants.InventoryExtendedSize;
                if (type == InventoryType.Hero)
                    info.invenSizeHero = size;
                else if (type == InventoryType.Equipment)
                    info.invensizeequip = size;
                else
                    info.invensizematerial = size;
                return null;
            };

            // Unequipped equipment that no work or sale holds is sold for its base spec's price.
            handlers["/inventory/saleequips"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                long[] ids = request.Read<SaleInventoryEquipItemsRequestInfo>().EquipItemInstanceIdList ?? new long[0];
                if (ids.Distinct().Count() != ids.Length)
                    throw new Refusal(ServerFailureType.OverlapItemInstanceID);
                List<ItemInfo> items = ids.Select(id => FindFreeEquipment(account, id)).ToList();
                foreach (ItemInfo item in items)
                {
                    account.Info.gold += SpecOf(item).Price;
                    account.Info.EquipItemInventory.Remove(item.Id.ToString());
                }
                return null;
            };

            handlers["/inventory/salemiscs"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var sale = request.Read<SaleInventoryMiscItemsRequestInfo>();
                int[] kinds = sale.MiscItemUniqueIndexList ?? new int[0];
                int[] counts = sale.MiscItemCountList ?? new int[0];
                if (kinds.Length != counts.Length || kinds.Distinct().Count() != kinds.Length)
                    throw new Refusal(ServerFailureType.InvalidOperation);
                var pairs = kinds.Zip(counts, (kind, count) => new KeyValuePair<int, int>(kind, count)).ToList();
                if (pairs.Any(x => x.Value <= 0))
                    throw new Refusal(ServerFailureType.MinusCount);
                long gold = pairs.Sum(x => (long)SpecOf(x.Key).Price * x.Value);
                foreach (var pair in pairs)
                    if (MiscCount(account, pair.Key) < pair.Value)
                        throw new Refusal(ServerFailureType.NotEnoughItemCount);
                TakeMaterials(account, pairs);
                account.Info.gold += gold;
                return null;
            };

            // The inventory of a kind as the server has it, the client's way back after a refusal.
            handlers["/inventory/refreshinventory"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                InventoryType type = request.Read<InventoryType>();
                if (type == InventoryType.Hero)
                    return new InventoryRefreshResultInfo { InvenSize = info.invenSizeHero, HeroInventory = info.HeroInventory.Values.ToDictionary(x => x.InstanceID) };
                IEnumerable<ItemInfo> items = type == InventoryType.Equipment ? info.EquipItemInventory.Values : info.MiscItemInventory.Values;
                return new InventoryRefreshResultInfo
                {
                    InvenSize = type == InventoryType.Equipment ? info.invensizeequip : info.invensizematerial,
                    ItemInventory = items.ToDictionary(x => x.Id),
                };
            };

            // ItemIDs holds a hero's slots: 0 leaves a slot as it is, an item id puts that inventory item there
            // (an item already in the slot is destroyed, as the client warns).
            handlers["/item/equip"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var equip = request.Read<ItemEquipInfo>();
                HeroInfo hero = FindHero(account, equip.HeroID);
                HeroSpec heroSpec = SpecOf(hero);
                List<long> ids = equip.ItemIDs ?? new List<long>();
                if (ids.Count > EquipmentSlotCount)
                    throw new Refusal(ServerFailureType.InvalidEquipSlotIndex);
                var changes = new Dictionary<int, ItemInfo>();
                for (int slot = 0; slot < ids.Count; ++slot)
                {
                    if (ids[slot] == 0)
                        continue;
                    ItemInfo item = FindFreeEquipment(account, ids[slot]);
                    ItemGenBaseSpec spec = SpecOf(item);
                    if (spec.ItemSubCategory != ((ItemSlotType)slot).ToSubCategory())
                        throw new Refusal(ServerFailureType.ItemSlotType);
                    if (spec.UseClass1 != ClassType.All && spec.UseClass1 != heroSpec.HeroClassType && spec.UseClass2 != heroSpec.HeroClassType)
                        throw new Refusal(ServerFailureType.ItemClassType);
                    changes[slot] = item;
                }
                if (changes.Values.Distinct().Count() != changes.Count)
                    throw new Refusal(ServerFailureType.OverlapItemInstanceID);
                while (hero.EquipmentsPacked.Count < EquipmentSlotCount)
                    hero.EquipmentsPacked.Add(null);
                foreach (var change in changes)
                {
                    account.Info.EquipItemInventory.Remove(change.Value.Id.ToString());
                    hero.EquipmentsPacked[change.Key] = change.Value;
                }
                return null;
            };

            // Back to the inventory for the rarity's gold (SharedConstants.UnequipGoldCost) or one unequip material of it.
            handlers["/item/unequip"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var unequip = request.Read<ItemUnequipInfo>();
                HeroInfo hero = FindHero(account, unequip.HeroID);
                if (unequip.EquippedItemIndex < 0 || unequip.EquippedItemIndex >= hero.EquipmentsPacked.Count || hero.EquipmentsPacked[unequip.EquippedItemIndex] == null)
                    throw new Refusal(ServerFailureType.InvalidEquipSlotIndex);
                ItemInfo item = hero.EquipmentsPacked[unequip.EquippedItemIndex];
                if (item.IsModifying)
                    throw new Refusal(ServerFailureType.ItemOwnership);
                Rarity rarity = SpecOf(item).Rarity;
                if (unequip.UseGold > 0)
                {
                    if (unequip.UseGold != SharedConstants.UnequipGoldCost[Math.Min(Math.Max((int)rarity, 0), SharedConstants.UnequipGoldCost.Length - 1)])
                        throw new Refusal(ServerFailureType.InvalidMoneyAmount);
                    PayGold(account, unequip.UseGold);
                }
                else
                {
                    ItemGenBaseSpec material = HeroItemSpecs.Items.Value.FirstOrDefault(x => x.ItemSubCategory == ItemSubCategory.MATERIAL_UNEQUIP && x.Rarity == rarity);
                    if (material == null)
                        throw new Refusal(ServerFailureType.NotEnoughMaterial);
                    TakeMisc(account, material.UniqueIndex, 1);
                }
                hero.EquipmentsPacked[unequip.EquippedItemIndex] = null;
                account.Info.EquipItemInventory[item.Id.ToString()] = item;
                return null;
            };

            // Ores (misc items of Ore kind) add their main value as points, for the next level's GoldCost an ore;
            // each RequiredExp of points is a level, up to 10.
            handlers["/item/reinforce"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var reinforce = request.Read<ReinforceEquipmentRequestInfo>();
                ItemInfo item = FindEquipment(account, reinforce.EquipmentId);
                ItemGenBaseSpec spec = SpecOf(item);
                if (item.ReinforceLevel >= MaxItemReinforceLevel)
                    throw new Refusal(ServerFailureType.InvalidReinforceLevel);
                if (reinforce.UsedMaterials == null || reinforce.UsedMaterials.Count == 0)
                    throw new Refusal(ServerFailureType.InvalidMaterial);
                int point = item.ReinforcePoint;
                foreach (var material in reinforce.UsedMaterials)
                {
                    ItemGenBaseSpec ore = HeroItemSpecs.Item(material.Key);
                    if (ore == null || ore.ItemSubCategory != ItemSubCategory.Ore || material.Value <= 0)
                        throw new Refusal(ServerFailureType.InvalidMaterial);
                    point += (int)(ore.MainValueBase * material.Value);
                }
                ItemGenReinforceSpec next = ItemReinforceSpec(spec, item.ReinforceLevel + 1);
                int gold = reinforce.UsedMaterials.Values.Sum() * next.GoldCost;
                if (account.Info.gold < gold)
                    throw new Refusal(ServerFailureType.NotEnoughGold);
                TakeMaterials(account, reinforce.UsedMaterials);
                PayGold(account, gold);
                while (point >= next.RequiredExp)
                {
                    point -= next.RequiredExp;
                    item.ReinforceLevel++;
                    if (item.ReinforceLevel >= MaxItemReinforceLevel)
                    {
                        point = 0;
                        break;
                    }
                    next = ItemReinforceSpec(spec, item.ReinforceLevel + 1);
                }
                item.ReinforcePoint = point;
                return new ReinforceEquipmentPermitInfo { usedGold = gold, Level = item.ReinforceLevel, Point = item.ReinforcePoint };
            };

            // A fully reinforced item becomes the next rarity of its kind (reinforce level 0), for ItemGenEvolutionSpec's
            // gold and material.
            handlers["/item/evolution"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                ItemInfo item = FindEquipment(account, request.Read<long>());
                ItemGenBaseSpec spec = SpecOf(item);
                if (item.IsModifying)
                    throw new Refusal(ServerFailureType.ItemOwnership);
                if (item.ReinforceLevel < MaxItemReinforceLevel)
                    throw new Refusal(ServerFailureType.ReinforceLevelIsLow);
                ItemGenBaseSpec evolved = spec.Rarity >= Rarity.Legend ? null
                    : HeroItemSpecs.Items.Value.FirstOrDefault(x => x.ItemSubCategory == spec.ItemSubCategory && x.Rarity == spec.Rarity + 1);
                if (evolved == null)
                    throw new Refusal(ServerFailureType.InvalidTargetRarity);
                ItemGenEvolutionSpec cost = HeroItemSpecs.ItemEvolutions.Value.FirstOrDefault(x => x.Rarity == spec.Rarity && x.ItemSubCategory == spec.ItemSubCategory);
                if (cost == null)
                    throw new Refusal(ServerFailureType.NoSpec);
                if (account.Info.gold < cost.GoldCost)
                    throw new Refusal(ServerFailureType.NotEnoughGold);
                TakeMaterials(account, Pairs(cost.Material, cost.Quantity));
                PayGold(account, cost.GoldCost);
                item.BaseItemIndex = evolved.UniqueIndex;
                item.ReinforceLevel = 0;
                item.ReinforcePoint = 0;
                return item;
            };

            // A catalyst (misc item of Catalyst kind) rolls the item's inner grade anew, by its rarity's column of
            // ItemGenSpec_ItemInnerGradeData.
            handlers["/item/reclassify"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var reclassify = request.Read<ReclassifyRequestInfo>();
                ItemInfo item = FindEquipment(account, reclassify.ItemInstanceID);
                if (item.IsModifying)
                    throw new Refusal(ServerFailureType.ItemOwnership);
                ItemGenBaseSpec catalyst = HeroItemSpecs.Item(reclassify.CatalystSpecIndex);
                if (catalyst == null || catalyst.ItemSubCategory != ItemSubCategory.Catalyst)
                    throw new Refusal(ServerFailureType.InvalidMaterialID);
                Func<ItemGenInnerGradeSpec, int> frequency = CatalystFrequency(catalyst.Rarity);
                var grades = HeroItemSpecs.InnerGrades.Value.Select(x => new KeyValuePair<ItemInnerGrade, int>(x.InnerGrade, frequency(x))).ToList();
                ItemInnerGrade grade = Pick(grades);
                if (grade == ItemInnerGrade.Invalid)
                    throw new Refusal(ServerFailureType.QualityStone_NoSuchGrade);
                TakeMisc(account, catalyst.UniqueIndex, 1);
                item.InnerGrade = grade;
                return item;
            };

            // Unequipped equipment is taken apart: each piece gives a pick of its DisassembleBonusDropSetId's drop set.
            handlers["/item/disassemble"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                List<long> ids = request.Read<DisassembleEquipmentsRequestInfo>().DisassembleEquipmentIdList ?? new List<long>();
                if (ids.Count == 0)
                    throw new Refusal(ServerFailureType.NoTargetItem);
                if (ids.Distinct().Count() != ids.Count)
                    throw new Refusal(ServerFailureType.OverlapItemInstanceID);
                List<ItemInfo> items = ids.Select(id => FindFreeEquipment(account, id)).ToList();
                var result = new Dictionary<int, int>();
                foreach (ItemInfo item in items)
                {
                    account.Info.EquipItemInventory.Remove(item.Id.ToString());
                    ItemDropSetSpec dropSet = HeroItemSpecs.DropSets.Value.FirstOrDefault(x => x.id == SpecOf(item).DisassembleBonusDropSetId);
                    if (dropSet == null)
                        continue;
                    var drop = Pick(new List<KeyValuePair<KeyValuePair<int, int>, int>>
                    {
                        Weighted(dropSet.Item1, dropSet.Item1Count, dropSet.Frequency1),
                        Weighted(dropSet.Item2, dropSet.Item2Count, dropSet.Frequency2),
                        Weighted(dropSet.Item3, dropSet.Item3Count, dropSet.Frequency3),
                        Weighted(dropSet.Item4, dropSet.Item4Count, dropSet.Frequency4),
                        Weighted(0, 0, dropSet.NoDropFrequency),
                    });
                    if (drop.Key == ItemGenBaseSpec.InvalidIndex || drop.Value <= 0)
                        continue;
                    GiveMisc(account, drop.Key, drop.Value);
                    int count;
                    result.TryGetValue(drop.Key, out count);
                    result[drop.Key] = count + drop.Value;
                }
                return new DisassembledEquipmentsInfo { ResultMaterials = result };
            };
        }

        private static KeyValuePair<KeyValuePair<int, int>, int> Weighted(int item, int count, int frequency)
        {
            return new KeyValuePair<KeyValuePair<int, int>, int>(new KeyValuePair<int, int>(item, count), frequency);
        }

        private static ItemGenReinforceSpec ItemReinforceSpec(ItemGenBaseSpec spec, int level)
        {
            ItemCategory category = spec.ItemCategory == ItemCategory.Rune ? ItemCategory.Rune : ItemCategory.Equipment;
            ItemGenReinforceSpec reinforce = HeroItemSpecs.ItemReinforces.Value.FirstOrDefault(x => x.Category == category && x.Rarity == spec.Rarity && x.ReinforceLV == level);
            if (reinforce == null)
                throw new Refusal(ServerFailureType.ItemWrongSpec, "no reinforce spec for level " + level);
            return reinforce;
        }

        /// <summary>The frequency column of ItemGenInnerGradeSpec for a catalyst of that rarity (ItemGenSpecManager's).</summary>
        private static Func<ItemGenInnerGradeSpec, int> CatalystFrequency(Rarity rarity)
        {
            switch (rarity)
            {
                case Rarity.Normal: return x => x.FrequencyByCatalystGrade1;
                case Rarity.Rare: return x => x.FrequencyByCatalystGrade2;
                case Rarity.Epic: return x => x.FrequencyByCatalystGrade3;
                case Rarity.Legendary: return x => x.FrequencyByCatalystGrade4;
                case Rarity.Transcendent: return x => x.FrequencyByCatalystGrade5;
                default: throw new Refusal(ServerFailureType.InvalidRarity);
            }
        }
    }
}

/*
 * Loads the item-generation spec tables once, when the instance is built, and indexes them into
 * lookup maps and weighted random tables that are then used to build item instances and roll their
 * random parts. Create assigns the loaders and the empty category buckets, then Init fills the
 * base-item, rarity, option, reinforce, modify and inner-grade data in that order. Every weighted
 * table, and the value roll in SetOption, draws from the shared
 * GameInstance.Instance.RandomGenerator, so GameInstance must exist before Create runs. The
 * item-creation paths set the base index, stack count and inner grade and call Initialize. For
 * equipment and runes they then fill option slots through the nested option manager, which keeps
 * one weighted table per source and rarity. Lookups either return null or throw when a key is
 * missing, depending on the method.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Exceptions;
using Inn.Network.API.Definitions.Spec.ItemGen;
using Inn.Base.Common.Spec;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Log;
using gartaVel.Engine.Gacha;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// Has no static state: each instance returned by Create owns its own maps and tables, while the
/// random generator comes from GameInstance.
/// </summary>
public class ItemGenSpecManager
{
    /// <summary>
    /// Holds the option tables keyed by source and rarity; InitOptionSpecs passes every loaded
    /// option row to it and nothing else fills it.
    /// </summary>
    private RandomOptionManagerClass RandomOptionManager = new RandomOptionManagerClass();
    /// <summary>
    /// The four loaders are assigned by Create before Init reads them through GetAllSpecList;
    /// reinforce, modify and inner-grade rows use local loaders instead.
    /// </summary>
    public ISpecLoader<ItemGenBaseSpec> baseSpecManager;
    public ISpecLoader<ItemGenRarityConfigSpec> rarityConfigSpecManager;
    public ISpecLoader<ItemGenOptionSpec> optionSpecManager;
    public ISpecLoader<ItemGenEvolutionSpec> evolutionSpecManager;
    /// <summary>
    /// Keyed by UniqueIndex with indexer assignment, so a later row with the same index replaces an
    /// earlier one here, while the category lists keep both rows.
    /// </summary>
    public Dictionary<int, ItemGenBaseSpec> AllItemSpecMap = new Dictionary<int, ItemGenBaseSpec>();
    /// <summary>
    /// Has buckets only for the ItemCategory values 0 to 3 created in Create; a base spec with any
    /// other category makes InitBaseItemSpecs fail on the indexer lookup.
    /// </summary>
    public Dictionary<ItemCategory, CategoryMap> ItemCategoryMap = new Dictionary<ItemCategory, CategoryMap>();
    /// <summary>
    /// Buckets exist only for the values in ItemGenEnumExtentions.SubCategoryList; base specs whose
    /// sub category is Default are never added.
    /// </summary>
    public Dictionary<ItemSubCategory, CategoryMap> ItemSubCategoryMap = new Dictionary<ItemSubCategory, CategoryMap>();
    public List<ItemGenRarityConfigSpec> RarityConfigList = new List<ItemGenRarityConfigSpec>();
    public Dictionary<int, ItemGenEquipmentSetSpec> EquipmentSets = new Dictionary<int, ItemGenEquipmentSetSpec>();
    /// <summary>
    /// Last row wins for a repeated UniqueIndex, while OptionList keeps every row in load order.
    /// </summary>
    public Dictionary<int, ItemGenOptionSpec> OptionMap = new Dictionary<int,ItemGenOptionSpec>();
    public List<ItemGenOptionSpec> OptionList = new List<ItemGenOptionSpec>();
    public Dictionary<string, ItemGenOptionSpec> NamedOptionMap = new Dictionary<string, ItemGenOptionSpec>();
    /// <summary>
    /// One weighted table per ConfigRarity, each row weighted by its Frequency;
    /// SelectRandomRarityConfig reads it.
    /// </summary>
    private Dictionary<Rarity, GachaTable<ItemGenRarityConfigSpec>> RarityFrequencyTableMap;
    /// <summary>
    /// Keyed by (Rarity, ReinforceLV) for equipment rows; RuneReinforceSpecMap uses the same key
    /// shape for rune rows. Both key types compare by their field values.
    /// </summary>
    private Dictionary<KeyValuePair<Rarity, int>, ItemGenReinforceSpec> ItemReinforceSpecMap;
    private Dictionary<KeyValuePair<Rarity, int>, ItemGenReinforceSpec> RuneReinforceSpecMap;
    /// <summary>
    /// Keyed by (BlacksmithLevel, Rarity), the reverse order of the reinforce keys, so callers must
    /// build the pair in this order.
    /// </summary>
    private Dictionary<KeyValuePair<int, Rarity>, ItemGenModifySpec> ItemModifySpecMap;
    /// <summary>
    /// Total Frequency over all rarity configs, summed in InitRarityConfigSpecs; rows with
    /// frequencies 60, 30 and 10 give 100.
    /// </summary>
    public int SumOfRarityConfigFrequency = 0;
    public int SumOfVarianceFrequency = 0;
    /// <summary>
    /// Built lazily on the first SelectRandomRarity call and reused afterwards.
    /// </summary>
    private GachaTable<ItemGenRarityConfigSpec> AllRarityFrequencyTable = null;

    /// <summary>
    /// The six inner-grade tables hold the same grades with different weight columns; the five
    /// catalyst tables are chosen by stone rarity in SelectRandomInnerGradeByCatalyst.
    /// </summary>
    private GachaTable<ItemInnerGrade> innerGradeFrequencyTableByDefault = null;
    private GachaTable<ItemInnerGrade> innerGradeFrequencyTableByCatalystGrade1 = null;
    private GachaTable<ItemInnerGrade> innerGradeFrequencyTableByCatalystGrade2 = null;
    private GachaTable<ItemInnerGrade> innerGradeFrequencyTableByCatalystGrade3 = null;
    private GachaTable<ItemInnerGrade> innerGradeFrequencyTableByCatalystGrade4 = null;
    private GachaTable<ItemInnerGrade> innerGradeFrequencyTableByCatalystGrade5 = null;
    private List<ItemGenInnerGradeSpec> innerGradeSpecList = null;


    /// <summary>
    /// Order matters: the loaders and the category buckets must exist before Init, because the
    /// base-item pass indexes straight into the bucket dictionaries.
    /// </summary>
    public static ItemGenSpecManager Create()
    {

        ItemGenSpecManager instance = new ItemGenSpecManager();

        instance.baseSpecManager = new SpecLoader<ItemGenBaseSpec>("ItemGenSpec_BaseItem");
        instance.rarityConfigSpecManager = new SpecLoader<ItemGenRarityConfigSpec>("ItemGenSpec_RarityConfig");
        instance.optionSpecManager = new SpecLoader<ItemGenOptionSpec>("ItemGenSpec_Option");
        instance.evolutionSpecManager = new SpecLoader<ItemGenEvolutionSpec>("ItemGenSpec_ItemEvolutionData");

        // The casts assume that the numeric values 0 to 3 are the categories the base specs use.
        for (int i = 0; i < 4; i++)
        {
            instance.ItemCategoryMap[(ItemCategory)i] = new CategoryMap();
        }

        foreach(var subCategory in ItemGenEnumExtentions.SubCategoryList )
        {
            instance.ItemSubCategoryMap[subCategory] = new CategoryMap();
        }
        

        instance.Init();

        return instance;
    }


    /// <summary>
    /// Scans the whole evolution list on each call; First throws InvalidOperationException when no
    /// row matches both the rarity and the sub category.
    /// </summary>
    public ItemGenEvolutionSpec GetEvolutionSpec(Rarity rarity, ItemSubCategory category)
    {
        return evolutionSpecManager.GetAllSpecList().First(r => r.Rarity == rarity && r.ItemSubCategory == category);
    }



    /// <summary>
    /// Each step builds only its own maps, so none reads another's output; the rarity, option and
    /// inner-grade steps need GameInstance.Instance.RandomGenerator.
    /// </summary>
    void Init()
    {
        InitBaseItemSpecs();
        InitRarityConfigSpecs();        
        InitOptionSpecs();
        InitReinforceSpecs();
        InitModifySpecs();
        InitInnerGradeSpecList();
    }

    private void InitBaseItemSpecs()
    {
        List<ItemGenBaseSpec> specs = baseSpecManager.GetAllSpecList();

        for( int i=0; i< specs.Count; ++i)
        {
            ItemGenBaseSpec spec = specs[i];
            AllItemSpecMap[spec.UniqueIndex] = spec;
            // Every spec also goes into its category bucket, which
            // SelectRandomBaseItemIndex(Rarity, ItemCategory, bool) draws from.
            ItemCategoryMap[spec.ItemCategory].SpecList.Add(spec);

            // Leaving Default out keeps the sub-category draw from ever picking items that have no
            // sub category.
            if (spec.ItemSubCategory != ItemSubCategory.Default)
            {
                ItemSubCategoryMap[spec.ItemSubCategory].SpecList.Add(spec);
            }
        }
    }

    private void InitRarityConfigSpecs()
    {
        List<ItemGenRarityConfigSpec> defaultRarityConfigs = rarityConfigSpecManager.GetAllSpecList();
        for (int i = 0; i < defaultRarityConfigs.Count; ++i)
        {
            ItemGenRarityConfigSpec defConfig = defaultRarityConfigs[i];
            RarityConfigList.Add(defConfig);

            SumOfRarityConfigFrequency += defConfig.Frequency;
        }

        RarityFrequencyTableMap = new Dictionary<Rarity, GachaTable<ItemGenRarityConfigSpec>>();
        for (int i = 0; i < RarityConfigList.Count; ++i)
        {
            ItemGenRarityConfigSpec rarityConfig = RarityConfigList[i];

            GachaTable<ItemGenRarityConfigSpec> gachaTable;
            // Groups configs by ConfigRarity: the first row of a rarity creates its table and
            // later rows of that rarity add entries to it.
            if (RarityFrequencyTableMap.TryGetValue(rarityConfig.ConfigRarity, out gachaTable) == false)
            {
                System.Random rand = GameInstance.Instance.RandomGenerator;
                gachaTable = new GachaTable<ItemGenRarityConfigSpec>(rand);

                RarityFrequencyTableMap[rarityConfig.ConfigRarity] = gachaTable;
            }

           // The weight is the row's Frequency; two rows with the same rarity become two entries
           // in one table.
           gachaTable.AddItem(rarityConfig, rarityConfig.Frequency); 
        }
    }

    private void InitOptionSpecs()
    {
        List<ItemGenOptionSpec> optionSpecs = optionSpecManager.GetAllSpecList();
        for (int i = 0; i < optionSpecs.Count; ++i)
        {
            ItemGenOptionSpec optionSpec = optionSpecs[i];
            OptionList.Add(optionSpec);
            OptionMap[optionSpec.UniqueIndex] = optionSpec;

            // Rows with non-positive Frequency still enter OptionList and OptionMap, but the
            // manager does not register them, so they can be set by id but never drawn.
            RandomOptionManager.RegisterOptionSpec(optionSpec);
        }
    }

    private void InitReinforceSpecs()
    {
        ItemReinforceSpecMap = new Dictionary<KeyValuePair<Rarity, int>, ItemGenReinforceSpec>();
        RuneReinforceSpecMap = new Dictionary<KeyValuePair<Rarity, int>, ItemGenReinforceSpec>();
        // The reinforce rows are loaded through a local loader here and only the two maps built
        // from them are kept.
        List<ItemGenReinforceSpec> specs = (new SpecLoader<ItemGenReinforceSpec>("ItemGenSpec_ItemReinforceData")).GetAllSpecList();

        // Rows whose category is neither Equipment nor Rune are dropped and cannot be looked up.
        List<ItemGenReinforceSpec> findResult = specs.FindAll(x => x.Category == ItemCategory.Equipment);
        List<ItemGenReinforceSpec> runeResult = specs.FindAll(x => x.Category == ItemCategory.Rune);

        for( int i=0; i< findResult.Count; ++i)
        {
            ItemGenReinforceSpec spec = findResult[i];
            // Dictionary.Add throws ArgumentException on a repeated (rarity, level) pair, so the
            // data needs one row per pair within each category.
            ItemReinforceSpecMap.Add(new KeyValuePair<Rarity, int>(spec.Rarity, spec.ReinforceLV), spec);
        }
        for (int i = 0; i < runeResult.Count; ++i)
        {
            ItemGenReinforceSpec spec = runeResult[i];
            RuneReinforceSpecMap.Add(new KeyValuePair<Rarity, int>(spec.Rarity, spec.ReinforceLV), spec);
        }
    }
    
    /// <summary>
    /// Looks up the row for one reinforce level, e.g. (Epic, 5) for an equipment item. A missing
    /// row throws GameServerException with ItemWrongSpec; a category other than Equipment or Rune
    /// returns null without a lookup.
    /// </summary>
    public ItemGenReinforceSpec GetReinforceSpec( Rarity rarity, ItemCategory category, int targetReinforceLevel)
    {
        ItemGenReinforceSpec spec = null;
        if (category == ItemCategory.Equipment)
        {
            if (ItemReinforceSpecMap.TryGetValue(new KeyValuePair<Rarity, int>(rarity, targetReinforceLevel), out spec) 
                == false)
            {
                throw new GameServerException(ServerFailureType.ItemWrongSpec, "No proper ItemGenReinforceSpec.");
            }
        }
        else if(category == ItemCategory.Rune)
        {
            if (RuneReinforceSpecMap.TryGetValue(new KeyValuePair<Rarity, int>(rarity, targetReinforceLevel), out spec) 
                == false)
            {
                throw new GameServerException(ServerFailureType.ItemWrongSpec, "No proper ItemGenReinforceSpec.");
            }
        }
        return spec;
    }
    
    private void InitModifySpecs()
    {
        ItemModifySpecMap = new Dictionary<KeyValuePair<int, Rarity>, ItemGenModifySpec>();
        List<ItemGenModifySpec> specs = (new SpecLoader<ItemGenModifySpec>("ItemGenSpec_ItemModifyData")).GetAllSpecList();
        
        for (int i = 0; i < specs.Count; ++i)
        {
            ItemGenModifySpec spec = specs[i];
            // The key built here is the one GetModifySpec rebuilds from its arguments.
            KeyValuePair<int, Rarity> modifyKey = new KeyValuePair<int, Rarity>(spec.BlacksmithLevel, spec.Rarity);

            // 재료 List 생성
            spec.Materials = new List<KeyValuePair<int, int>>();
            // Only pairs with a positive quantity are kept, in slot order: Quantity1 = 3,
            // Quantity2 = 0 and Quantity3 = 2 give [(Material1, 3), (Material3, 2)].
            if (spec.Quantity1 > 0)
            {
                spec.Materials.Add( new KeyValuePair<int,int>(spec.Material1, spec.Quantity1));
            }
            if (spec.Quantity2 > 0)
            {
                spec.Materials.Add(new KeyValuePair<int, int>(spec.Material2, spec.Quantity2));
                
            }
            if (spec.Quantity3 > 0)
            {
                spec.Materials.Add(new KeyValuePair<int, int>(spec.Material3, spec.Quantity3));
            }
            if (spec.Quantity4 > 0)
            {
                spec.Materials.Add(new KeyValuePair<int, int>(spec.Material4, spec.Quantity4));
                
            }
            if (spec.Quantity5 > 0)
            {
                spec.Materials.Add(new KeyValuePair<int, int>(spec.Material5, spec.Quantity5));
            }
            // 고정 옵션 List
            spec.FixCosts = new List<int>();
            // FixCosts always gets three entries, zeros included, so index 0 to 2 is always valid.
            spec.FixCosts.Add(spec.FixCost1);
            spec.FixCosts.Add(spec.FixCost2);
            spec.FixCosts.Add(spec.FixCost3);
            
            // The loaded spec objects are changed in place, and a repeated (level, rarity) pair
            // throws ArgumentException.
            ItemModifySpecMap.Add(modifyKey, spec);
        }
    }
    /// <summary>
    /// Throws GameServerException with ItemWrongSpec instead of returning null when no row exists
    /// for the pair.
    /// </summary>
    public ItemGenModifySpec GetModifySpec(int blacksmithLevel, Rarity rarity)
    {
        ItemGenModifySpec spec = null;
        if (ItemModifySpecMap.TryGetValue(new KeyValuePair<int, Rarity>(blacksmithLevel, rarity), out spec) == false)
        {
            throw new GameServerException(ServerFailureType.ItemWrongSpec, "No proper ItemGenModifySpec.");
        }
        
        return spec;
    }

    /// <summary>
    /// Returns null for an unknown index; callers such as GenRandomItemFromDropSet check for it.
    /// </summary>
    public ItemGenBaseSpec FindBaseSpec(int uniqueIndex)
    {
        ItemGenBaseSpec spec = null;
        if (AllItemSpecMap.TryGetValue(uniqueIndex, out spec))
        {
            return spec;
        }
        return null;
    }

    /// <summary>
    /// Scans the loader's list rather than a map and returns the first match in load order, or null
    /// when none matches.
    /// </summary>
    public ItemGenBaseSpec FindBaseSpec(ItemSubCategory subCategory, Rarity rarity)
    {
        ItemGenBaseSpec item = baseSpecManager.GetAllSpecList().Find(x => x.ItemSubCategory == subCategory && x.Rarity == rarity);

        return item;
    }

    public ItemGenOptionSpec FindOption(int uniqueIndex )
    {
        ItemGenOptionSpec spec = null;
        if( OptionMap.TryGetValue(uniqueIndex, out spec ))
        {
            return spec;
        }
        return null;
    }

    /// <summary>
    /// Returns null when nothing is stored in EquipmentSets under the index.
    /// </summary>
    public ItemGenEquipmentSetSpec FindEquipmenetSet(int uniqueIndex)
    {
        ItemGenEquipmentSetSpec spec = null;
        if (EquipmentSets.TryGetValue(uniqueIndex, out spec))
        {
            return spec;
        }
        return null;
    }

    

    /// <summary>
    /// Returns null for an unknown base index instead of throwing.
    /// </summary>
    public ItemInstance CreateVanillaItem(int ItemUniqueIndex)
    {
        ItemGenBaseSpec baseSpec = null;
        if (AllItemSpecMap.TryGetValue(ItemUniqueIndex, out baseSpec) == false)
        {
            return null;
        }

        return CreateVanillaItem(baseSpec);
    }

    private ItemInstance CreateVanillaItem(ItemGenBaseSpec baseSpec)
    {
        // Equipment and runes get a vanilla equipment instance; every other category becomes a
        // misc item with stack count 1.
        if( baseSpec.ItemCategory == ItemCategory.Equipment ||
            baseSpec.ItemCategory == ItemCategory.Rune )
        {
            return GenVanillaEquipment(baseSpec);
        }
        else
        {
            return CreateMiscItem(baseSpec, 1);
        }
    }

    /// <summary>
    /// The lazy table mixes the configs of all rarities. Rows added to RarityConfigList after the
    /// first call never reach it.
    /// </summary>
    public ItemGenRarityConfigSpec SelectRandomRarity()
    {
        if (AllRarityFrequencyTable == null)
        {
            System.Random rand = GameInstance.Instance.RandomGenerator;
            AllRarityFrequencyTable = new GachaTable<ItemGenRarityConfigSpec>(rand);

            for (int i = 0; i < RarityConfigList.Count; ++i)
            {
                ItemGenRarityConfigSpec rarityConfig = RarityConfigList[i];
                AllRarityFrequencyTable.AddItem(rarityConfig, rarityConfig.Frequency);
            }
        }

        return AllRarityFrequencyTable.SelectRandomItem();
    }

    public ItemGenRarityConfigSpec SelectRandomRarityConfig(Rarity rarity)
    {
        // The dictionary indexer throws KeyNotFoundException when no config row has this rarity.
        GachaTable<ItemGenRarityConfigSpec> gachaTable = RarityFrequencyTableMap[rarity];

        return gachaTable.SelectRandomItem();
    }

    private void InitInnerGradeSpecList()
    {
        // The inner-grade rows are kept in innerGradeSpecList for GetInnerGradeSpec and
        // GetMainValueFactor.
        innerGradeSpecList = (new SpecLoader<ItemGenInnerGradeSpec>("ItemGenSpec_ItemInnerGradeData")).GetAllSpecList();
        
        System.Random rand = GameInstance.Instance.RandomGenerator;
        innerGradeFrequencyTableByDefault = new GachaTable<ItemInnerGrade>(rand);
        innerGradeFrequencyTableByCatalystGrade1 = new GachaTable<ItemInnerGrade>(rand);
        innerGradeFrequencyTableByCatalystGrade2 = new GachaTable<ItemInnerGrade>(rand);
        innerGradeFrequencyTableByCatalystGrade3 = new GachaTable<ItemInnerGrade>(rand);
        innerGradeFrequencyTableByCatalystGrade4 = new GachaTable<ItemInnerGrade>(rand);
        innerGradeFrequencyTableByCatalystGrade5 = new GachaTable<ItemInnerGrade>(rand);
        
        foreach (ItemGenInnerGradeSpec item in innerGradeSpecList)
        {
            ItemInnerGrade innerGrade = item.InnerGrade;
            // Every row adds its grade to all six tables, each with that table's own weight
            // column.
            innerGradeFrequencyTableByDefault.AddItem(innerGrade, item.Frequency);
            innerGradeFrequencyTableByCatalystGrade1.AddItem(innerGrade, item.FrequencyByCatalystGrade1);
            innerGradeFrequencyTableByCatalystGrade2.AddItem(innerGrade, item.FrequencyByCatalystGrade2);
            innerGradeFrequencyTableByCatalystGrade3.AddItem(innerGrade, item.FrequencyByCatalystGrade3);
            innerGradeFrequencyTableByCatalystGrade4.AddItem(innerGrade, item.FrequencyByCatalystGrade4);
            innerGradeFrequencyTableByCatalystGrade5.AddItem(innerGrade, item.FrequencyByCatalystGrade5);
        }
    }
    
    private ItemInnerGrade SelectRandomInnerGradeByDefault()
    {
        return innerGradeFrequencyTableByDefault.SelectRandomItem();
    }
    
    /// <summary>
    /// Normal to Transcendent map to catalyst tables 1 to 5 in order; any other rarity throws
    /// GameServerException with InvalidRarity.
    /// </summary>
    public ItemInnerGrade SelectRandomInnerGradeByCatalyst(Rarity stoneGrade)
    {
        switch( stoneGrade )
        {
           case Rarity.Normal:
            return innerGradeFrequencyTableByCatalystGrade1.SelectRandomItem();
           case Rarity.Rare:
            return innerGradeFrequencyTableByCatalystGrade2.SelectRandomItem();
           case Rarity.Epic:
            return innerGradeFrequencyTableByCatalystGrade3.SelectRandomItem();
           case Rarity.Legendary:
            return innerGradeFrequencyTableByCatalystGrade4.SelectRandomItem();
           case Rarity.Transcendent:
            return innerGradeFrequencyTableByCatalystGrade5.SelectRandomItem();
           default:
						throw new GameServerException(ServerFailureType.InvalidRarity);
        }
    }

    public ItemGenInnerGradeSpec GetInnerGradeSpec(ItemInnerGrade grade)
    {
        // Returns null when no row has that grade.
        return innerGradeSpecList.FirstOrDefault(x => x.InnerGrade == grade);
    }

    /// <summary>
    /// The grade must have a row: Find's result is read without a null check.
    /// </summary>
    public float GetMainValueFactor(ItemInnerGrade innerGrade)
    {
        ItemGenInnerGradeSpec spec = innerGradeSpecList.Find(x => x.InnerGrade == innerGrade);
        return spec.MainValueFactor;
    }

    /// <summary>
    /// Draws one entry from the drop set and builds a single item from it; equipment and runes also
    /// get random options from the ItemDropSet tables.
    /// </summary>
    public ItemInstance GenRandomItemFromDropSet(int dropSetId)
    {
        Inn.Network.API.Definitions.Spec.ItemDropSetSpec.DropInfo selectedItem = GameInstance.Instance.ItemDropSetManager.SelectRandomDropInfo(dropSetId);

        // An invalid item id or a zero count means the drop gave nothing, so null is returned.
        if (selectedItem.itemId == ItemGenBaseSpec.InvalidIndex ||
            selectedItem.count == 0)
        {
            return null;
        }

        // The base spec is looked up through the global GameInstance.Instance.ItemGenSpec, so the
        // result comes from that instance's maps.
        ItemGenBaseSpec baseSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(selectedItem.itemId);
        if (baseSpec != null)
        {
            ItemInstance itemInstance = new ItemInstance();

            itemInstance.BaseItemIndex = baseSpec.UniqueIndex;
            itemInstance.ReinforceLevel = 0;
            itemInstance.SetStackCount(selectedItem.count);

            // Drop items always use the default inner-grade weights, never a catalyst table.
            itemInstance.InnerGrade = SelectRandomInnerGradeByDefault();

            // Initialize runs before options are rolled; AddRandomOptions then reads
            // targetItem.BaseSpec and the Options slots.
            itemInstance.Initialize();
            if (baseSpec.ItemCategory == ItemCategory.Equipment ||
                 baseSpec.ItemCategory == ItemCategory.Rune)
            {
                AddRandomOptions(itemInstance, ItemSourceType.ItemDropSet);
            }
            return itemInstance;
        }

        return null;
    }
    /// <summary>
    /// Builds equipment with every option slot set to InvalidOptionIndex and rolls no options, so a
    /// later AddRandomOptions call treats every slot as empty.
    /// </summary>
    private ItemInstance GenVanillaEquipment(ItemGenBaseSpec baseSpec)
    {
        ItemInstance itemInstance = new ItemInstance();

        itemInstance.BaseItemIndex = baseSpec.UniqueIndex;
        itemInstance.ReinforceLevel = 0;
        itemInstance.SetStackCount( 1 );
        
        for (int i = 0; i < itemInstance.Options.Length; ++i)
        {
            itemInstance.Options[i] = ItemGenOptionSpec.InvalidOptionIndex;
        }

        itemInstance.InnerGrade = SelectRandomInnerGradeByDefault();

        itemInstance.Initialize();

        return itemInstance;
    }

    /// <summary>
    /// Misc items always get the Normal inner grade without a random draw; the base index is not
    /// checked against AllItemSpecMap.
    /// </summary>
    public ItemInstance CreateMiscItem(int itemBaseIndex, int count)
    {
        ItemInstance itemInstance = new ItemInstance();

        itemInstance.BaseItemIndex = itemBaseIndex;
        itemInstance.ReinforceLevel = 0;
        itemInstance.SetStackCount(count);

        itemInstance.InnerGrade = ItemInnerGrade.Normal;
        itemInstance.Initialize();

        return itemInstance;
    }
    public ItemInstance CreateMiscItem(ItemGenBaseSpec baseSpec, int count)
    {
       return CreateMiscItem(baseSpec.UniqueIndex, count);
    }

    /// <summary>
    /// This overload ends in the manager's source-only draw, which throws for ItemModify and for a
    /// missing or empty table.
    /// </summary>
    private ItemGenOptionSpec SelectRandomOptionSpec(ItemSourceType source, ItemGenBaseSpec targetItemSpec)
    {
        return RandomOptionManager.SelectRandomOption(source, targetItemSpec);
    }

    /// <summary>
    /// Passes the modify spec's unlock-level window, which the manager applies only when the source
    /// is ItemModify.
    /// </summary>
    private ItemGenOptionSpec SelectRandomOptionSpec(ItemSourceType source, ItemGenModifySpec modifySpec, ItemGenBaseSpec targetItemSpec)
    {
        return RandomOptionManager.SelectRandomOption(source, modifySpec.UnlockLvMin, modifySpec.UnlockLvMax, targetItemSpec);

    }

    /// <summary>
    /// Writes the option id into slot index and rolls its value between ValueMin and ValueMax. For
    /// any param type outside the two lists only the id is written and the value slot keeps what it
    /// held.
    /// </summary>
    private static void SetOption(ItemInstance targetItem, int index, ItemGenOptionSpec optSpec)
    {
        targetItem.Options[index] = optSpec.UniqueIndex;

        System.Random rand = GameInstance.Instance.RandomGenerator;
        // NextDouble is in [0, 1), so with ValueMin 10, ValueMax 20 and a draw of 0.37 the value
        // is 13.7.
        float value = optSpec.ValueMin + (float)(rand.NextDouble() * (optSpec.ValueMax - optSpec.ValueMin));
        if( optSpec.TargetParam == ParamType.HP || 
            optSpec.TargetParam == ParamType.ATK ||
            optSpec.TargetParam == ParamType.DEF || 
            optSpec.TargetParam == ParamType.FixedDot || 
            optSpec.TargetParam == ParamType.FixedHeal || 
            optSpec.TargetParam == ParamType.Speed ||
            optSpec.TargetParam == ParamType.PhysicAtk)
        {
            // Flat stats round to whole numbers, so 13.7 becomes 14. Math.Round rounds midpoints
            // to even by default, so 12.5 becomes 12.
            targetItem.OptionValues[index] = (float)Math.Round(value, 0);
        }
        else if( optSpec.TargetParam == ParamType.CriticalRate || 
                optSpec.TargetParam == ParamType.CriticalDMG || 
                optSpec.TargetParam == ParamType.EvadeRate || 
                optSpec.TargetParam == ParamType.HitRate ||
                optSpec.TargetParam == ParamType.SkillAtk ||
                optSpec.TargetParam == ParamType.SkillAtkRate ||
                optSpec.TargetParam == ParamType.CDR)
        {
            // Rate-type stats keep four decimals: min 0.01, max 0.05 and a draw of 0.5 give 0.03.
            targetItem.OptionValues[index] = (float)Math.Round(value, 4);
        }
    }

    /// <summary>
    /// Fills empty option slots for equipment and runes from the table for this source and the
    /// item's rarity. Other categories only log an error.
    /// </summary>
    public void AddRandomOptions(ItemInstance targetItem, ItemSourceType source)
    {
        if (targetItem.BaseSpec.ItemCategory != ItemCategory.Equipment && 
            targetItem.BaseSpec.ItemCategory != ItemCategory.Rune )
        {
            LoggerLT.Error("try to add options to non equipment item.");
            return;
        }

        // The rarity config is drawn from the table for the item's rarity, and its OptionCount
        // sets how many slots are visited; it must not exceed Options.Length.
        ItemGenRarityConfigSpec rarityConfig = SelectRandomRarityConfig(targetItem.BaseSpec.Rarity);

        int[] options = targetItem.Options;

        for (int i = 0; i < rarityConfig.OptionCount; ++i)
        {
            // Slots that already hold an option are kept, so calling again only fills the gaps.
            if (options[i] != ItemGenOptionSpec.InvalidOptionIndex)
            {
                continue;
            }

            ItemGenOptionSpec optionSpec = SelectRandomOptionSpec( source, targetItem.BaseSpec);

            bool isSame = true;
            // Redraws until the option's param type differs from every earlier slot. With slots
            // [ATK, empty, empty], a draw of another ATK option for slot 1 is drawn again. The
            // loop ends only if the table still holds a param type not yet used.
            while ( isSame )
            {
                isSame = false;
                ParamType targetParamType = optionSpec.TargetParam;
                // 해당 파람 타입의 Option이 존재하는지
                for (int j = 0; j < i; ++j)
                {
                    // Relies on every slot before i holding an id that is in OptionMap; otherwise
                    // FindOption gives null.
                    ParamType optParam = GameInstance.Instance.ItemGenSpec.FindOption(targetItem.Options[j]).TargetParam;
                    if (targetParamType == optParam)
                    {
                        // 골라졌던 옵션 셀렉 다시해줘야부미
                        optionSpec = SelectRandomOptionSpec(source, targetItem.BaseSpec);
                        isSame = true;
                        break;
                    }
                }
            }

            // Only ids that are in OptionMap are written; otherwise the slot stays empty.
            if ( OptionMap.ContainsKey ( optionSpec.UniqueIndex) )
            {
                SetOption(targetItem, i, optionSpec);
            }
        }

    }

    /// <summary>
    /// Takes the slot count from a rarity config drawn for the item's rarity and then uses the
    /// level-window overload.
    /// </summary>
    public void AddRandomOptions(ItemInstance targetItem, ItemSourceType source, ItemGenModifySpec modifySpec)
    {
        ItemGenRarityConfigSpec rarityConfig = SelectRandomRarityConfig(targetItem.BaseSpec.Rarity);

        AddRandomOptions(targetItem, source, modifySpec, rarityConfig.OptionCount);
    }
    
    /// <summary>
    /// Like the drop overload, but draws within the modify spec's unlock-level window and also
    /// skips slots flagged in OptionFixed. totalOptionCount must not exceed the slot arrays.
    /// </summary>
    public void AddRandomOptions(ItemInstance targetItem, ItemSourceType source, ItemGenModifySpec modifySpec, int totalOptionCount)
    {
        ItemGenBaseSpec targetBaseItem = targetItem.BaseSpec;

        if (targetBaseItem.ItemCategory != ItemCategory.Equipment &&
            targetBaseItem.ItemCategory != ItemCategory.Rune )
        {
            LoggerLT.Error("try to add options to non equipment item.");
            return;
        }

        int[] options = targetItem.Options;
        float[] optionValues = targetItem.OptionValues;
        bool[] optionFixed = targetItem.OptionFixed;

        for (int i = 0; i < totalOptionCount; ++i)
        {
			if (options[i] != ItemGenOptionSpec.InvalidOptionIndex)
			{
				continue;
			}

			// A fixed slot is never rerolled here, even when it holds no option id.
			if ( optionFixed[i] )
            {
                continue;
            }

            // With the ItemModify source the draw uses a temporary table limited to UnlockLV
            // between UnlockLvMin and UnlockLvMax.
            ItemGenOptionSpec optionSpec = SelectRandomOptionSpec(source, modifySpec, targetBaseItem);

            bool isSame = true;
            while (isSame)
            {
                isSame = false;
                ParamType targetParamType = optionSpec.TargetParam;
                // 해당 파람 타입의 Option이 존재하는지
                for (int j = 0; j < i; ++j)
                {
                    ParamType optParam = GameInstance.Instance.ItemGenSpec.FindOption(targetItem.Options[j]).TargetParam;
                    if (targetParamType == optParam)
                    {
                        // 골라졌던 옵션 셀렉 다시해줘야부미
                        optionSpec = SelectRandomOptionSpec(source, modifySpec, targetBaseItem);
                        isSame = true;
                        break;
                    }
                }
            }

			if (OptionMap.ContainsKey(optionSpec.UniqueIndex))
			{
				SetOption(targetItem, i, optionSpec);
			}
        }
    }

    /// <summary>
    /// Puts fixedOptions[i] into slot i and rolls its value again through SetOption. Unknown ids
    /// are skipped and leave that slot unchanged; the list must not be longer than the slot arrays.
    /// </summary>
    public void SetFixedOptions(ItemInstance targetItem, List<int> fixedOptions )
    {
        ItemGenBaseSpec targetBaseItem = targetItem.BaseSpec;
        
        if (targetBaseItem.ItemCategory != ItemCategory.Equipment &&
            targetBaseItem.ItemCategory != ItemCategory.Rune)
        {
            LoggerLT.Error("try to add options to non equipment item.");
            return;
        }
        
        int[] options = targetItem.Options;
        float[] optionValues = targetItem.OptionValues;

        ItemGenOptionSpec spec = null;
        for (int i = 0; i < fixedOptions.Count; ++i)
        {
            int optionId = fixedOptions[i];
            if (OptionMap.TryGetValue(optionId, out spec))
			{
				SetOption(targetItem, i, spec);
			}

        }
    }

    /// <summary>
    /// Lists the ItemModify options for the item's rarity whose UnlockLV equals blacksmithLv
    /// exactly, unlike the inclusive window used by the modify draw.
    /// </summary>
    public List<ItemGenOptionSpec> GetAvailableOptionsForModify(ItemInstance targetItem, int blacksmithLv )
    {
        return RandomOptionManager.GetAvailableOptionList(ItemSourceType.ItemModify, blacksmithLv, targetItem.BaseSpec);
    }
    
    /// <summary>
    /// Each candidate gets weight 1, so matching base items are equally likely. With maxRarity
    /// Epic, Normal, Rare and Epic items qualify, or only Epic when onlyGivenRarity is true; quest
    /// items are always excluded.
    /// </summary>
    public int SelectRandomBaseItemIndex(Rarity maxRarity, ItemCategory itemCategory, bool onlyGivenRarity = false)
    {
        CategoryMap map = null;
        if (ItemCategoryMap.TryGetValue(itemCategory, out map))
        {
            System.Random rand = GameInstance.Instance.RandomGenerator;
            GachaTable<int> gachaTable = new GachaTable<int>(rand);

            map.SpecList.ForEach(x =>
                {
                    if (onlyGivenRarity == false)
                    {
                        // The rarity test uses the enum's numeric order.
                        if (x.Rarity <= maxRarity && x.QuestType == ItemQuestType.None)
                        {
                            gachaTable.AddItem(x.UniqueIndex, 1);
                        }
                    }
                    else
                    {
                        if(x.Rarity == maxRarity && x.QuestType == ItemQuestType.None)
                        {
                            gachaTable.AddItem(x.UniqueIndex, 1);
                        }
                    }
                });

            // Throws when the bucket exists but no item passes the filters.
            if( gachaTable.IsEmpty )
            {
                throw new Exception(string.Format("No base item spec for this category:{0} and max rarity:{1}", itemCategory.ToString(), maxRarity.ToString()));
            }

           return gachaTable.SelectRandomItem();
        }
        // Reached for any category without a bucket, meaning any value outside 0 to 3.
        throw new Exception("No base item spec for this category:" + itemCategory.ToString());
    }

    /// <param name="includedSubCategories">포함시킬 아이템의 서브 개념</param>
	/// <returns>포함시킨 baseItemSpecIndex의 아이템중 1개 랜덤 리턴</returns>
	public int SelectRandomBaseItemIndex(Rarity maxRarity, List<ItemSubCategory> includedSubCategories, bool onlyGivenRarity = false )
	{
		// Unlike the category overload, this one merges several sub-category buckets into one
		// table and also excludes UserCreated items.
		System.Random rand = GameInstance.Instance.RandomGenerator;
		GachaTable<int> gachaTable = new GachaTable<int>(rand);

		int count = includedSubCategories.Count;
		for (int i = 0; i < count; ++i)
		{
			ItemSubCategory subCategory = includedSubCategories[i];
			CategoryMap map = null;
			// Sub categories without a bucket are skipped; an exception is thrown only when the
			// whole merged table is empty.
			if (ItemSubCategoryMap.TryGetValue(subCategory, out map))
			{
                map.SpecList.ForEach(x =>
                {
                    if (onlyGivenRarity == false)
                    {
                        if (x.Rarity <= maxRarity && x.QuestType == ItemQuestType.None && x.UserCreated == false)
                        {
                            gachaTable.AddItem(x.UniqueIndex, 1);
                        }
                    }
                    else
                    {
                        if (x.Rarity == maxRarity && x.QuestType == ItemQuestType.None && x.UserCreated == false)
                        {
                            gachaTable.AddItem(x.UniqueIndex, 1);
                        }
                    }
                });
			}
		}

		if (gachaTable.IsEmpty)
		{
			throw new Exception(string.Format("No base item spec for this sub categories:{0} and max rarity:{1}", includedSubCategories.ToString(), maxRarity.ToString()));
		}        
        
		return gachaTable.SelectRandomItem();
	}

    /// <summary>
    /// Wraps the list of base specs for one category or sub category; Create makes one per bucket
    /// and InitBaseItemSpecs fills them.
    /// </summary>
    public class CategoryMap
    {
        public List<ItemGenBaseSpec> SpecList = new List<ItemGenBaseSpec>();
    }

    /// <summary>
    /// Keeps one weighted option table per (CreatePlace, Rarity) pair and serves the draws and
    /// option lists used by the outer class.
    /// </summary>
    private class RandomOptionManagerClass
    {
        private Dictionary<Key, GachaTable<ItemGenOptionSpec>> GachaTableMap = new Dictionary<Key, GachaTable<ItemGenOptionSpec>>();

        public RandomOptionManagerClass()
        {
            
        }

        public void RegisterOptionSpec(ItemGenOptionSpec spec)
        {
            // A non-positive Frequency is logged and the row is not added to any table.
            if (spec.Frequency <= 0)
            {
                LoggerLT.Warning("Option frequency is not bigger than zero. option unique id:" + spec.UniqueIndex.ToString());
                return;
            }

            GachaTable<ItemGenOptionSpec> gachaTable = null;
            // The table key is the option's CreatePlace and Rarity. Draws build the same key from
            // the requested source and the target item's rarity.
            Key key = new Key
                        {
                            Source = spec.CreatePlace,
                            Rarity = spec.Rarity,
                        };
            if (GachaTableMap.TryGetValue(key, out gachaTable) == false)
            {
                gachaTable = new GachaTable<ItemGenOptionSpec>(GameInstance.Instance.RandomGenerator);

                GachaTableMap.Add(key, gachaTable);
            }

            gachaTable.AddItem(spec, spec.Frequency);
        }

        /// <summary>
        /// Maps six sub categories to option target types: Sword and StatAttack to Weapon, Shield
        /// and StatDefense to Offense, Necklace and StatHelper to DefAcc. Any other value throws.
        /// </summary>
        static ItemOptionTargetType ConvertToOptionTargetType(ItemGenBaseSpec itemSpec)
        {
            ItemSubCategory itemType = itemSpec.ItemSubCategory;

            switch (itemType)
            {
                case ItemSubCategory.Sword:
                    return ItemOptionTargetType.Weapon;
                case ItemSubCategory.Shield:
                    return ItemOptionTargetType.Offense;
                case ItemSubCategory.Necklace:
                    return ItemOptionTargetType.DefAcc;
                case ItemSubCategory.StatAttack:
                    return ItemOptionTargetType.Weapon;
                case ItemSubCategory.StatDefense:
                    return ItemOptionTargetType.Offense;
                case ItemSubCategory.StatHelper:
                    return ItemOptionTargetType.DefAcc;
                default:
                    throw new Exception(string.Format("Invalid sub category[{0}]. Cannot convert to option target type.", itemType.ToString()));
            }
        }
        /// <summary>
        /// Draws from the whole table for the source and the item's rarity. ItemModify is refused
        /// here even when its table exists, so modify draws must use the level-window overload.
        /// </summary>
        public ItemGenOptionSpec SelectRandomOption(ItemSourceType source, ItemGenBaseSpec targetItemSpec)
        {
            GachaTable<ItemGenOptionSpec> gachaTable = null;
            Key key = new Key
                        {
                            Source = source,
                            Rarity = targetItemSpec.Rarity,
                        };
            if (GachaTableMap.TryGetValue(key, out gachaTable) == true &&
                gachaTable.IsEmpty == false &&
                source != ItemSourceType.ItemModify)
            {
                return gachaTable.SelectRandomItem();
            }

            throw new Exception(string.Format("Cannot select random option. source:{0}, target item base spec id:{1}", source.ToString(), targetItemSpec.UniqueIndex));
        }



        /// <summary>
        /// With ItemModify a temporary table is built on each call from the rows inside the level
        /// window, keeping their original weights. Other sources draw from the full table and
        /// ignore the levels.
        /// </summary>
        public ItemGenOptionSpec SelectRandomOption(ItemSourceType source, int minLv, int maxLv, ItemGenBaseSpec targetItemSpec)
        {
            GachaTable<ItemGenOptionSpec> gachaTable = null;
            Key key = new Key
                        {
                            Source = source,
                            Rarity = targetItemSpec.Rarity,
                        };
            if (GachaTableMap.TryGetValue(key, out gachaTable) == true &&
                gachaTable.IsEmpty == false)
            {
                if (source == ItemSourceType.ItemModify)
                {
                    GachaTable<ItemGenOptionSpec> newTable = new GachaTable<ItemGenOptionSpec>(GameInstance.Instance.RandomGenerator);
                    gachaTable.GetItemList().ForEach(spec =>
                        {
                            // The window is inclusive: with minLv 3 and maxLv 5, rows with
                            // UnlockLV 2, 4, 5 and 7 leave only 4 and 5.
                            if (spec.UnlockLV >= minLv && spec.UnlockLV <= maxLv)
                            {
                                newTable.AddItem(spec, spec.Frequency);
                            }
                        });

                    // An empty filtered table falls through to the exception below.
                    if (newTable.IsEmpty == false)
                    {
                        return newTable.SelectRandomItem();
                    }
                }
                else
                {
                    return gachaTable.SelectRandomItem();
                }
            }
            throw new Exception(string.Format("Cannot select random option. source:{0}, min lv:{1}, max lv:{2}, target item base spec id:{3}", source.ToString(), minLv, maxLv, targetItemSpec.UniqueIndex));
        }

        /// <summary>
        /// Throws when the table is missing or empty. For ItemModify it returns a new list; for
        /// other sources it returns GetItemList's result directly.
        /// </summary>
        public List<ItemGenOptionSpec> GetAvailableOptionList(ItemSourceType source, int blacksmithLv, ItemGenBaseSpec targetItemSpec)
        {
            GachaTable<ItemGenOptionSpec> gachaTable = null;
            Key key = new Key
            {
                Source = source,
                Rarity = targetItemSpec.Rarity,
            };
            if (GachaTableMap.TryGetValue(key, out gachaTable) == true &&
                gachaTable.IsEmpty == false)
            {
                if (source == ItemSourceType.ItemModify)
                {
                    List<ItemGenOptionSpec> result = new List<ItemGenOptionSpec>();
                    gachaTable.GetItemList().ForEach(spec =>
                    {
                        if (spec.UnlockLV == blacksmithLv )
                        {
                            result.Add(spec);
                        }
                    });

                    return result;
                }
                else
                {
                    return gachaTable.GetItemList();
                }
            }

            throw new Exception("No available option list.");
        }


        /// <summary>
        /// Has no custom Equals or GetHashCode, so dictionary keys compare through the default
        /// value-type equality of Source and Rarity.
        /// </summary>
        private struct Key
        {
            public ItemSourceType Source;
            public Rarity Rarity;
        }
    }
}

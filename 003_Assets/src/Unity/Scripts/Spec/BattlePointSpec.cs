/*
 * Defines a battle point row and a manager that loads the table once and looks rows up by Level.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class BattlePointSpec
{
    public int Level;
    public int Point;

    public string AttackSkill;
    public string HealSkill;
}

public class BattlePointSpecManager
{
    SpecLoader<BattlePointSpec> specManager;
    Dictionary<int, BattlePointSpec> BattlePointMap = new Dictionary<int, BattlePointSpec>();

    public static BattlePointSpecManager Create()
    {
        var bpsm = new BattlePointSpecManager();
        bpsm.specManager = new SpecLoader<BattlePointSpec>("StageSpec_BattlePoint");
        bpsm.Init();
        return bpsm;
    }

    void Init()
    {
        var spec_list = specManager.GetAllSpecList();

        for (int i = 0; i < spec_list.Count; i++)
        {
            // Later rows with the same Level replace earlier ones.
            BattlePointMap[spec_list[i].Level] = spec_list[i];
        }
    }

    public BattlePointSpec FindByLevel(int level)
    {
        // Throws KeyNotFoundException for a level that has no row.
        return BattlePointMap[level];
    }
}

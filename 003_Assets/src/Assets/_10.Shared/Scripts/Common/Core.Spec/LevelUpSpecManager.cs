/*
 * Loads level-up rows from the "LevelExpSpec_Data" table and indexes them by level and hero grade,
 * so GetExp answers with a single dictionary lookup. Create builds the loader and then runs Init.
 * The map stays null until Init has run, so an instance made with the bare public constructor has
 * nothing to look up in.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class LevelUpSpecManager
{
    private SpecLoader<LevelUpSpec> specManager;

    private Dictionary<LevelUpSpecListKey, LevelUpSpec> LevelUpExpMap;

    private struct LevelUpSpecListKey
    {
        public int Level;
        public HeroGrade Grade;
    }

    public LevelUpSpecManager()
    {

    }

    public static LevelUpSpecManager Create()
    {
        LevelUpSpecManager res = new LevelUpSpecManager();

        res.specManager = new SpecLoader<LevelUpSpec>("LevelExpSpec_Data");

        res.Init();

        return res;
    }

    private void Init()
    {
        List<LevelUpSpec> specList = specManager.GetAllSpecList();

        LevelUpExpMap = new Dictionary<LevelUpSpecListKey, LevelUpSpec>();

        for (int i = 0; i < specList.Count; ++i)
        {
            var spec = specList[i];
            LevelUpSpecListKey key = new LevelUpSpecListKey
            {
                Level = spec.Level,
                Grade = spec.Grade
            };

            // Dictionary.Add throws on a second row with the same level and grade, so the table
            // must hold each pair only once.
            LevelUpExpMap.Add(key, spec);
        }
    }

    public LevelUpSpec GetExp(HeroGrade grade, int currentLevel)
    {
        LevelUpSpec result;
        if (LevelUpExpMap.TryGetValue(new LevelUpSpecListKey {Grade = grade, Level = currentLevel}, out result))
        {
            return result;
        }

        // A pair the table lacks, such as a level past its last row, returns null rather than
        // throwing.
        return null;
    }
}

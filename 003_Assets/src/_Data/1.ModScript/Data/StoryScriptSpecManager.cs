using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class StoryScriptSpecManager
{
    private SpecLoader<StoryScriptSpec> specManager;

    public static StoryScriptSpecManager Create()
    {
        StoryScriptSpecManager manager = new StoryScriptSpecManager();
        manager.specManager = new SpecLoader<StoryScriptSpec>("StoryScriptSpec_Data");

        return manager;
    }

    /// <summary>
    /// The lines of a script from an entry point, in order (empty when the script has none there)
    /// </summary>
    public List<StoryScriptSpec> GetScriptList(string scriptName, StoryEntryPoint entryPoint)
    {
        var result = specManager.GetAllSpecList().FindAll(x => x.ScriptName == scriptName && x.EntryPoint == entryPoint);
        result.Sort((x, y) => x.Order.CompareTo(y.Order));
        return result;
    }
}

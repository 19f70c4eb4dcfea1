/*
 * Finds the lines an actor may say for a speech type. Create only makes the loader; every
 * FindSpeeches call scans the whole spec list again and returns a new list, empty when no row
 * matches both actor name and type.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;

public class SpeechSpecManager
{
    private SpecLoader<SpeechSpec> specManager;

    public static SpeechSpecManager Create()
    {
        SpeechSpecManager manager = new SpeechSpecManager();
        manager.specManager = new SpecLoader<SpeechSpec>(SharedConstants.SpecName_Speech);

        return manager;
    }

    /// <summary>
    /// The lines an actor may say for a speech type
    /// </summary>
    public List<SpeechSpec> FindSpeeches(string actorName, SpeechType type)
    {
        return specManager.GetAllSpecList().FindAll(x => x.ActorName == actorName && x.Type == type);
    }
}

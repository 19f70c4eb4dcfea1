/*
 * Loads the event reward table and answers one query: a limited event's rewards for one condition
 * type, sorted by condition count.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;

public class EventRewardSpecManager
{
    private SpecLoader<EventRewardSpec> specManager;

    public static EventRewardSpecManager Create()
    {
        EventRewardSpecManager manager = new EventRewardSpecManager();
        manager.specManager = new SpecLoader<EventRewardSpec>(SharedConstants.SpecName_EventRewardSpec);

        return manager;
    }

    /// <summary>
    /// The rewards of an event for one kind of condition, in the order of their condition counts
    /// </summary>
    public List<EventRewardSpec> GetEventRewardListWithConditionType(LimitedEventType eventType, EventRewardConditionType conditionType)
    {
        // FindAll returns a new list, so sorting it below leaves the loader's list order
        // untouched.
        var result = specManager.GetAllSpecList().FindAll(x => x.EventType == eventType && x.ConditionType == conditionType);
        // Counts 10, 3, 5 come back as 3, 5, 10; List.Sort is not stable, so rows with equal
        // ConditionCount may come back in any order.
        result.Sort((x, y) => x.ConditionCount.CompareTo(y.ConditionCount));
        return result;
    }
}

/*
 * Tracks a hero's current action states as bit flags packed into one int, combining HeroActionType
 * values with bitwise OR and AND-NOT. AddActionType and ClearActionType change the bits and raise
 * OnTypeChanged. HasActionType tests for any overlap, IsActionType for an exact match, and
 * GetRepresentativeType reduces the set to its highest enum value.
 */
using Inn.Network.API.Definitions.Types;
using System;
using System.Linq;

public class HeroActionTypeStatus
{
    HeroData hero = null;

    public HeroActionTypeStatus(HeroData hero) 
    {
        this.hero = hero;
        Type = 0;
    }
    /// <summary>
    /// Built once per type, so GetRepresentativeType scans a fixed array instead of calling
    /// Enum.GetValues on every call.
    /// </summary>
    static HeroActionType[] HeroActionTypeCache = Enum.GetValues(typeof(HeroActionType)).Cast<HeroActionType>().ToArray();

    public int Type
    {
        get; private set;
    }

    public event Action OnTypeChanged;

    public void AddActionType(HeroActionType newType)
    {
        // Returning here means no event fires when any bit of newType is already set.
        if (true == HasActionType(newType))
        {
            return;
        }

        Type |= (int)newType;

        if (null != OnTypeChanged)
        {
            OnTypeChanged();
        }
    }

    public void ClearActionType(HeroActionType oldType)
    {
        // Raises the event even when the bits were already clear.
        Type &= ~(int)oldType;

        if (null != OnTypeChanged)
        {
            OnTypeChanged();
        }
    }

    public bool HasActionType(HeroActionType type)
    {
        if ((Type & (int)type) != 0)
        {
            return true;
        }
        return false;
    }

    public bool IsActionType(HeroActionType type)
    {
        if (Type == (int)type)
        {
            return true;
        }
        return false;
    }

    public HeroActionType GetRepresentativeType()
    {
        HeroActionType rep = HeroActionType.DoNothing;

        for (int i = 0; i < HeroActionTypeCache.Length; i++)
        {
            var cur = HeroActionTypeCache[i];
            if (HasActionType(cur) == false)
            {
                continue;
            }

            if (rep < cur)
            {
                rep = cur;
            }
        }

        return rep;
    }
}

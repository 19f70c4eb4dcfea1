/*
 * Keeps a hero's active buffs and debuffs in two lists, ticks each instance every frame and ends
 * and drops those that expire. Skills apply buffs by chance through SelfBuff and TargetBuff, which
 * call the hero's AddBuff. AddBuff either overlaps an instance of the same spec or creates a new
 * one, subject to the buffMax and debuffMax caps and to immunity matching between a buff's
 * ImmuneType and a debuff's ConditionType. Removal honours the spec's IsRemove unless forced, and
 * removing a buff shifts the icon slots down. Three accrual flags track limited actions,
 * immunities and unusual conditions through On, Off and Is calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Buff;

public class HeroActorBuffControl : MonoBehaviour
{
    #region variable

    public HeroActor OwnerActor;

    /// <summary>
    /// Limited-action, immunity and unusual-condition states, indexed by the enum's int value,
    /// switched by the On and Off methods and read by Is and Or.
    /// </summary>
    private AccruableFlag<LimitedAction> ActionFlag = new AccruableFlag<LimitedAction>();
    private AccruableFlag<ImmuneType> ImmuneFlag = new AccruableFlag<ImmuneType>();
    private AccruableFlag<UnusualCondition> UnusualConditionFlag = new AccruableFlag<UnusualCondition>();

    public List<BuffInstance> BuffList = new List<BuffInstance>();

    public List<BuffInstance> DebuffList = new List<BuffInstance>();

	#endregion
	
	#region variable public
	
	public int petrifyHitCount = 0; //석화는 3대 맞고 풀려난다. 보면서 갯수 줄여준다.

    #endregion
	
    #region function

    void Update()
    {
        // The index advances only when the current instance stays, because removing an expired one
        // slides the next item into slot i, so no entry is skipped; End(false) runs before the
        // instance leaves the list.
        Action<List<BuffInstance>> action = (list =>
        {
            int i = 0;
            while (i < list.Count)
            {
                BuffInstance bufff = list[i];

                bufff.Update(UnityEngine.Time.deltaTime);

                if (bufff.IsExpire())
                {
                    bufff.End(false);

                    list.Remove(bufff);
                }
                else
                {
                    i++;
                }
            }
        });

        action(BuffList);

        action(DebuffList);
    }

    public void SelfBuff()
    {
        if (OwnerActor.CurrentSkillSpec == null)
            return;

        BuffSpec buffSpec = OwnerActor.CurrentSkillSpec.TargetBuffSpec;
        if (buffSpec == null)
            return;

        if (GetChance(OwnerActor.CurrentSkillSpec.TargetBuffChance))
        {
            OwnerActor.AddBuff(buffSpec, OwnerActor);
        }
    }

    public void TargetBuff(HeroActor target, SkillSpec skill)
    {
        if (skill == null)
            return;

        BuffSpec buffSpec = skill.TargetBuffSpec;
        if (buffSpec == null)
            return;

        if(GetChance(skill.TargetBuffChance))
        {
            target.AddBuff(buffSpec, OwnerActor);
        }
    }

    /// <summary>
    /// The count is capped at the list size, and i advances only when a removal fails (IsRemove
    /// false), since a success shifts later items into slot i. Example: with [A not removable, B,
    /// C] and count 2, A fails so i becomes 1, then B is removed (j=1), C slides to slot 1 and is
    /// removed (j=2).
    /// </summary>
    public void Remove(BuffType type, int count)
    {
        if (type == BuffType.Buff)
        {
            int buffCount = count > BuffList.Count ? BuffList.Count : count;
            int j = 0;
            int i = 0;
            while (j < buffCount && i < BuffList.Count)
            {
                bool result = RemoveBuff(BuffList[i], false);
                if (result)
                {
                    j ++;
                }
                else i ++;
            }
        }
        else
        {
            int debuffCount = count > DebuffList.Count ? DebuffList.Count : count;
            int j = 0;
            int i = 0;
            while (j < debuffCount && i < DebuffList.Count)
            {
                bool result = RemoveBuff(DebuffList[i], false);
                if (result)
                {
                    j++;
                }
                else i++;
            }
        }
    }

    /// <summary>
    /// A non-forced removal needs the spec's IsRemove. For a buff the icon index is taken by spec
    /// before the removal, then each later icon's texture and fill are copied one slot left and the
    /// last slot is hidden. Example: buffMax 5 and index 1 copies icons 2 to 4 into 1 to 3 and
    /// hides icon 4.
    /// </summary>
    public bool RemoveBuff(BuffInstance instance, bool forceRemove)
    {
        if (instance != null && (forceRemove || instance.buffSpec.IsRemove))
        {
            instance.End(true);
            if (instance.buffSpec.BuffType == BuffType.Buff)
            {
                int index = BuffList.FindIndex(x => x.buffSpec == instance.buffSpec);
                BuffList.Remove(instance);
                int i = index;
                for (; i < Inn.Network.API.Definitions.Buff.BuffSpec.buffMax - 1; i++)
                {
                    OwnerActor.buffIconController.BuffIcons[i].Icon.mainTexture = OwnerActor.buffIconController.BuffIcons[i + 1].Icon.mainTexture;
                    OwnerActor.buffIconController.BuffIcons[i].Icon.fillAmount = OwnerActor.buffIconController.BuffIcons[i + 1].Icon.fillAmount;
                }
                OwnerActor.buffIconController.BuffIcons[i].gameObject.SetActive(false);
            }
            else
            {
                DebuffList.Remove(instance);
            }
            return true;
        }
        return false;
    }

    public void AddBuff(BuffSpec buffSpec, HeroActor attacker)
    {
        if (!OwnerActor.AmIAlive)
        {
            return;
        }

        // A spec already in its list is overlapped rather than added again, so this path keeps at
        // most one instance per spec.
        BuffInstance existingInstance = Find(buffSpec);
        if (existingInstance == null)
        {
            if (buffSpec.BuffType == BuffType.Buff)
            {
                // When full, at most one removable buff is dropped to make room; if none is
                // removable the list stays full and the check below rejects the new buff.
                if (BuffList.Count >= BuffSpec.buffMax)
                {
                    for (int i = 0; i < BuffList.Count; i ++)
                    {
                        if (BuffList[i].buffSpec.IsRemove)
                        {
                            RemoveBuff(BuffList[i], false);
                            break; //remove buff is executed!! only one.
                        }
                    }
                }

                //최대치면 버프가 더이상 붙지 않는다.
                if (BuffList.Count == BuffSpec.buffMax)
                {
                    return;
                }

                // A new buff clears every debuff whose ConditionType int equals its ImmuneType
                // int; the loop runs backwards so removals do not shift entries not yet visited.
                for (int i = DebuffList.Count - 1; i >= 0; i--)
                {
                    if ((int)DebuffList[i].buffSpec.ConditionType == (int)buffSpec.ImmuneType)
                    {
                        RemoveBuff(DebuffList[i], false);
                    }
                }

                existingInstance = BuffInstance.Create(buffSpec, attacker, OwnerActor);
                if (existingInstance != null)
                {
                    BuffList.Add(existingInstance);
                }
            }
            else
            {
                // A debuff is refused outright when any active buff grants an immunity other than
                // No that matches its condition.
                for (int i = 0; i < BuffList.Count; i ++)
                {
                    if (BuffList[i].buffSpec.ImmuneType != ImmuneType.No && (int)buffSpec.ConditionType == (int)BuffList[i].buffSpec.ImmuneType)
                        return;
                }

                // At the debuff cap, the oldest entry at index 0 is replaced only if it is
                // removable; otherwise the new debuff is dropped.
                if (DebuffList.Count == BuffSpec.debuffMax)
                {
                    if (DebuffList[0].buffSpec.IsRemove)
                    {
                        RemoveBuff(DebuffList[0], false);
                    }
                    else return;
                }

                existingInstance = BuffInstance.Create(buffSpec, attacker, OwnerActor);
                if (existingInstance != null)
                {
                    DebuffList.Add(existingInstance);
                }
            }
        }
        else
        {
            existingInstance.Overlap();
        }
    }

    public List<BuffInstance> Find(UnusualCondition condition)
    {
        // Matches by exact equality, so a debuff whose ConditionType combines several values is
        // not returned for just one of them.
        List<BuffInstance> list = DebuffList.FindAll(it=>it.buffSpec.ConditionType == condition);
        return list;
    }

    public bool Is(LimitedAction limit)
    {
        return ActionFlag.Is((int)limit);
    }

    public void On(LimitedAction limit)
    {
        ActionFlag.On((int)limit);
    }

    public void Off(LimitedAction limit)
    {
        ActionFlag.Off((int)limit);
    }

    public bool Is(UnusualCondition condition)
    {
        return UnusualConditionFlag.Is((int)condition);
    }

    public bool Or(UnusualCondition condition)
    {
        return UnusualConditionFlag.Or((int)condition);
    }

    public void On(UnusualCondition condition)
    {
        UnusualConditionFlag.On((int)condition);
    }

    public void Off(UnusualCondition condition)
    {
        UnusualConditionFlag.Off((int)condition);
    }

    public void Clear(UnusualCondition condition)
    {
        for (int i = 0; i < DebuffList.Count; i++)
        {
            BuffInstance instance = DebuffList[i];
            if (instance.buffSpec.ConditionType == UnusualCondition.None)
                continue;
            // The argument acts as a bit mask: a debuff matches when all of its condition bits are
            // inside the mask. Example: a mask of 1|4 matches a debuff with condition 4 but not
            // one with condition 2; debuffs with None are skipped before this test.
            if ((condition & instance.buffSpec.ConditionType) == instance.buffSpec.ConditionType)
            {
                ConditionProcedure.Remove(OwnerActor, instance.buffSpec.ConditionType);
            }
        }
    }

    public bool Is(ImmuneType immune)
    {
        return ImmuneFlag.Is((int)immune);
    }

    public void On(ImmuneType immune)
    {
        ImmuneFlag.On((int)immune);
    }

    public void Off(ImmuneType immune)
    {
        ImmuneFlag.Off((int)immune);
    }

    private BuffInstance Find(BuffSpec buffSpec)
    {
        if (buffSpec.BuffType == BuffType.Buff)
        {
            return BuffList.Find(it => it.buffSpec == buffSpec);
        }
        else
        {
            return DebuffList.Find(it => it.buffSpec == buffSpec);
        }
    }

    /// <summary>
    /// Random.Range on floats includes both ends, so a chance of 1 or more always passes, and 0.3
    /// passes for about 30% of draws.
    /// </summary>
    private static bool GetChance(float chance)
    {
        float rand = UnityEngine.Random.Range(0.0f, 1.0f);
        bool judge = (rand <= chance);
        return judge;
    }

    /// <summary>
    /// Ends each debuff with End(true) and empties the list without checking IsRemove, unlike
    /// RemoveBuff.
    /// </summary>
    public void ClearDebuff()
    {
        for (int i = 0; i < DebuffList.Count; i++)
        {
            BuffInstance instance = DebuffList[i];
            instance.End(true);
        }
        DebuffList.Clear();
    }

    /// <summary>
    /// Same as ClearDebuff but over both lists, buffs first.
    /// </summary>
    public void ClearAll()
    {
        for (int i = 0; i < BuffList.Count; i++)
        {
            BuffInstance instance = BuffList[i];
            instance.End(true);
        }
        BuffList.Clear();

        for (int i = 0; i < DebuffList.Count; i++)
        {
            BuffInstance instance = DebuffList[i];
            instance.End(true);
        }
        DebuffList.Clear();
    }
    #endregion
}

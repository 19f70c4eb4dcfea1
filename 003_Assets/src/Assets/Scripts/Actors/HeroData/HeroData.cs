/*
 * Holds one hero's client-side state: spec and derived attack type, skills, level and experience,
 * equipment, bed assignment, interrupt flag, relic prop, floating damage texts and the HeroActor
 * that represents it in a level. The constructor builds helper objects, several of which receive
 * this instance. Tactics calls are forwarded to Actor.Tactics, and skill lookups filter
 * HeroSkill.ActiveSkills by the actor's action limits and cooldowns. Bed changes update
 * ActionType, and interrupt changes raise OnSetInterruptFlag for listeners.
 */
using System.Collections.Generic;
using gartaVel.Engine;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;
using gartaVel.Engine.Time;
using System;

public class HeroData
{
    /// <summary>
    /// HeroSkill and ActionType are created first, and HeroSpec and HeroType are assigned before
    /// the helpers that take this instance are constructed.
    /// </summary>
    public HeroData(HeroSpec spec, SkillInfo skillInfo)
    {
        HeroSkill = new HeroSkill(spec, skillInfo);
        ActionType = new HeroActionTypeStatus(this);
        ChangeHeroSpec(spec);
        SetHeroType(spec);
        ActiveSkillController = new ActiveSkillController(this);
        Parameters = new ActorParameter(this);
        WorkingDungeonPartyInfo = new HeroDataWorkingParty();
        ReinforceLevel = new HeroReinforceLevel(this);
        BedroomBuffControl = new HeroDataBedroomBuffControl();
    }
    
    public long InstanceID;
    public HeroSpec HeroSpec { get; private set; }
    public HeroType HeroType { get; private set; }

    public HeroSkill HeroSkill { get; private set; }
    public HeroDataBedroomBuffControl BedroomBuffControl { get; private set; }

    string ownerAccountName = string.Empty;

    public string OwnerAccountName
    {
        get
        {
            // An empty value is filled lazily from the local player's account name, so assigning
            // string.Empty makes the next read return that name.
            if (ownerAccountName == string.Empty)
            {
                ownerAccountName = GameInstance.Instance.PlayerData.AccountData.UserName;
            }
            return ownerAccountName;
        }
        set { ownerAccountName = value; }
    }

    public ActiveSkillController ActiveSkillController { get; private set; }
    public int BattleInfoID = -1;
    public HeroActionTypeStatus ActionType;
    public HeroReinforceLevel ReinforceLevel;

    public UTCDateTime DeadTimeStamp = UTCDateTime.MinValue;
    public int CurrentLevel;
    public long CurrentExp;
    public bool IsHired;
    InterruptType InterruptFlag;
    object InterruptParam;
    public UTCDateTime LastDungeonTime;

    #region 치장 요소
    public int PinIndex;
    public event Action OnSetInterruptFlag;
    #endregion

    #region 용병 고용 관련
    public UTCDateTime HiredTimeStamp;
    #endregion

    #region 연성 관련
    public HeroData genuineFunsionTarget;
    public int fusionIndex;
    #endregion

    #region Item Delivery Related
    public ItemInstance DeliveryItem;
    #endregion

    #region PVP related
    public int ClickCount;
    public ActorFoeType FoeType;
    #endregion

    public HeroActor Actor;
    public PropActor Relic;
    public List<DamageTextBase> DamageTexts = new List<DamageTextBase>();

    #region 일정 수치 관리
    public ActorParameter Parameters;
    #endregion

    #region 함정 회피 기능
    public short StatAttackCountAtPos;
    #endregion

    public List<ItemInstance> Equipments = new List<ItemInstance>();

    public InterruptType GetInterruptFlag()
    {
        return InterruptFlag;
    }

    public object GetInterruptParam()
    {
        return InterruptParam;
    }

    public void SetInterruptFlag(InterruptType flag, object param)
    {
        InterruptFlag = flag;
        InterruptParam = param;

        if (null != OnSetInterruptFlag)
        {
            OnSetInterruptFlag();
        }
    }

    /// <summary>
    /// Only the flag is reset to None; InterruptParam keeps its last value, so GetInterruptParam
    /// still returns it.
    /// </summary>
    public void FreeFromInterrupt()
    {
        InterruptFlag = InterruptType.None;
        if (null != OnSetInterruptFlag)
        {
            OnSetInterruptFlag();
        }
    }

    public int ExplorationPoint { get; set; }
    public int BlacksmithPoint { get; set; }
    public int CookPoint { get; set; }
    public int AlchemyPoint { get; set; }
    public int BuildPoint { get; set; }

    public float InnWanderingTimeQuantum;

    public bool IsCreatingByInnHeroCountManager { get; private set; }

    public void SetCreatingByInnHeroCountManagerFlag(bool flag)
    {
        IsCreatingByInnHeroCountManager = flag;
    }


    public Bed UsingBed { get; private set; }

    /// <summary>
    /// Requires a bed whose Bedroom.LvData is set. OwnerPartyID takes that data's InstanceID, and
    /// the InBed bit is added, which raises ActionType.OnTypeChanged unless InBed was already set.
    /// </summary>
    public void SetUsingBed(Bed bed)
    {
        UsingBed = bed;
        OwnerPartyID = bed.Bedroom.LvData.InstanceID;
        ActionType.AddActionType(HeroActionType.InBed);
    }

    /// <summary>
    /// Resets OwnerPartyID to 0 and clears InBed; ClearActionType raises OnTypeChanged even if the
    /// hero was not in a bed.
    /// </summary>
    public void ClearUsingBed()
    {
        UsingBed = null;
        OwnerPartyID = 0;
        ActionType.ClearActionType(HeroActionType.InBed);
    }

    public HeroDataWorkingParty WorkingDungeonPartyInfo { get; private set; }

    public void ChangeHeroSpec(HeroSpec spec)
    {
        HeroSpec = spec;
    }
    /// <summary>
    /// Only an exact PhysicalAtkMin of 0 selects Mage: 0f gives Mage, while 0.5f or any other value
    /// gives Physchics.
    /// </summary>
    void SetHeroType(HeroSpec spec)
    {
        if (spec.PhysicalAtkMin == 0f)
        {
            HeroType = HeroType.Mage;
        }
        else
        {
            HeroType = HeroType.Physchics;
        }
    }

    /// <summary>
    /// Counts non-null entries only, so a list of [item, null, item] yields 2.
    /// </summary>
    public int EquipedItemsCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < Equipments.Count; i++)
            {
                if (Equipments[i] == null)
                {
                    continue;
                }

                count++;
            }

            return count;
        }
    }

    public long OwnerPartyID { get; set; }

    /// <summary>
    /// Does nothing unless Actor, its ContainingLevel and Tactics all exist. A combat level runs
    /// the spec's BattleTacticsName, and any other level runs its StandbyTacticsName.
    /// </summary>
    public void StartTactics()
    {
        if (Actor != null && Actor.ContainingLevel != null && Actor.Tactics != null)
        {
            if (Actor.ContainingLevel.IsLevelForCombat)
            {
                Actor.Tactics.StartTactics(HeroSpec.BattleTacticsName, true);
            }
            else
            {
                Actor.Tactics.StartTactics(HeroSpec.StandbyTacticsName, true);
            }
        }
    }

    /// <summary>
    /// This and the suspend, resume, stop and restart calls below dereference Actor and
    /// Actor.Tactics directly, so they require both to be set.
    /// </summary>
    public void SetInterrupt(TacticsContext.InterruptFlagType type, string customTactics)
    {
        Actor.Tactics.SetInterrupt(type, customTactics);
    }

    /// <summary>
    /// Checks Actor and its level but not Actor.Tactics.
    /// </summary>
    public void StartTactics(string customTactics)
    {
        if (Actor != null && Actor.ContainingLevel != null)
        {
            Actor.Tactics.StartTactics(customTactics, true);
        }
    }


    public void SuspendTactics()
    {
        Actor.Tactics.SuspendTactics();
    }

    public void ResumeTactics()
    {
        Actor.Tactics.ResumeTactics();
    }

    public void StopTactics()
    {
        Actor.Tactics.StopTactics();
    }

    public void RestartTactics()
    {
        Actor.Tactics.RestartTactics();
    }

    /// <summary>
    /// Instead of calling RestartTactics, re-requests the currently named tactics through
    /// SetInterrupt with InterruptFlagType.None.
    /// </summary>
    public void SafeRestartTactics()
    {
        Actor.Tactics.SetInterrupt(TacticsContext.InterruptFlagType.None, Actor.Tactics.TacticsName);
    }

    /// <summary>
    /// Any exception thrown while destroying is swallowed, and the list is cleared afterwards in
    /// every case.
    /// </summary>
    public void DestroyDamageTexts()
    {
        try
        {
            for (int i = 0; i < DamageTexts.Count; ++i)
            {
                UnityEngine.Object.Destroy(DamageTexts[i].gameObject);
            }
        }
        catch
        {
        }

        DamageTexts.Clear();
    }

    /// <summary>
    /// Without an Actor, the action-limit and cooldown checks are skipped. With one, BaseAttack is
    /// refused under LimitedAction.BaseAttack, and ForceSkill is refused under LimitedAction.Skill
    /// or when active skills are unusable. Other types go straight to the candidate scan.
    /// </summary>
    public SkillSpec FindUsableSkill(SkillType type)
    {
        if (null != Actor)
        {
            switch (type)
            {
                case SkillType.BaseAttack:
                {
                    if (Actor.Is(LimitedAction.BaseAttack))
                    {
                        return null;
                    }
                }
                    break;
                case SkillType.ForceSkill:
                {
                    if (Actor.Is(LimitedAction.Skill) || false == Actor.Status.IsActiveSkillUsable)
                    {
                        return null;
                    }
                }
                    break;
            }
        }

        // Candidates are non-null active skills of the requested type that are off cooldown, and
        // one is picked at random. For example, three candidates and a generator value of 7 give
        // index 7 % 3 = 1.
        List<SkillSpec> skillCandidates = new List<SkillSpec>();
        List<SkillSpec> ActiveSkill = HeroSkill.ActiveSkills;

        for (int i = 0; i < ActiveSkill.Count; ++i)
        {
            SkillSpec eachSkill = ActiveSkill[i];

            if (null == eachSkill)
            {
                continue;
            }

            if (eachSkill.Type != type)
            {
                continue;
            }

            if (null != Actor && false == Actor.Status.IsSkillCoolDowned(eachSkill))
            {
                continue;
            }

            skillCandidates.Add(ActiveSkill[i]);
        }

        if (skillCandidates.Count == 0)
        {
            return null;
        }

        return skillCandidates[GameInstance.Instance.RandomGenerator.Next() % skillCandidates.Count];
    }

    /// <summary>
    /// Returns null when no active skill has this name. Otherwise it applies the same action-limit
    /// checks as the type-based overload plus the cooldown check, all only when Actor exists; with
    /// no Actor the found skill is returned unchecked.
    /// </summary>
    public SkillSpec FindUsableSkill(string skillName)
    {
        SkillSpec skill = HeroSkill.ActiveSkill(skillName);

        if (null == skill)
        {
            return null;
        }
        
        if (null != Actor)
        {
            switch (skill.Type)
            {
                case SkillType.BaseAttack:
                    {
                        if (Actor.Is(LimitedAction.BaseAttack))
                        {
                            return null;
                        }
                    }
                    break;
                case SkillType.ForceSkill:
                    {
                        if (Actor.Is(LimitedAction.Skill) || false == Actor.Status.IsActiveSkillUsable)
                        {
                            return null;
                        }
                    }
                    break;
            }

            if (false == Actor.Status.IsSkillCoolDowned(skill))
            {
                return null;
            }
        }
        
        return skill;
    }

    /// <summary>
    /// Takes the first active skill; an empty ActiveSkills list makes the indexer throw.
    /// </summary>
    public SkillSpec FindMainAttackSkill()
    {
        return HeroSkill.ActiveSkills[0];
    }

    /// <summary>
    /// Creates the prop through PropProcedure without storing it in Relic, unlike GenRelicAt. Both
    /// use Actor.ContainingLevel, so Actor must be set.
    /// </summary>
    public PropActor GenUnattachedRelicAt(Vector3 pos, Vector3 angle, string name)
    {
        PropActorSpec spec = GetRelicPropSpec(name);
        
        if (null == spec)
        {
            return null;
        }
        return PropProcedure.GenUnattachedPropAt(spec, pos, angle, Actor.ContainingLevel);
    }

    public void GenRelicAt(Vector3 pos, Vector3 angle, string name)
    {
        PropActorSpec spec = GetRelicPropSpec(name);

        if (null == spec)
        {
            return;
        }

        // Keeping the prop in Relic lets GetRelicPropSpec refuse a second relic of the same name
        // and lets DestroyRelic remove it.
        Relic = GameInstance.Instance.ActorController.CreateProp(spec.UniqueName);
        Relic.PropActorSpec = spec;
        Relic.Init(GameInstance.Instance.EffectBase, pos, angle, Actor.ContainingLevel);
    }
    /// <summary>
    /// A null name falls back to the spec's RelicActorName1, and "none" in any letter case yields
    /// null. Null is also returned when the current Relic already has the same unique name. It is
    /// also returned, with a logged error, for a hero whose spec is Foe but who is set up as Ally
    /// without an Actor.
    /// </summary>
    public PropActorSpec GetRelicPropSpec(string name)
    {
        string target = HeroSpec.RelicActorName1;

        if (null != name)
        {
            target = name;
        }

        if (target.ToLower() == "none")
        {
            return null;
        }

        PropActorSpec spec = GameInstance.Instance.PropActorSpec.FindByName(target);

        if (null != Relic && Relic.PropActorSpec.UniqueName == spec.UniqueName)
        {
            return null;
        }

        if (HeroSpec.BaseFoeType == ActorFoeType.Foe && FoeType == ActorFoeType.Ally && null == Actor)
        {
            DebugLath.LogError("[PVP] failed to create relic for pvp enemy");
            return null;
        }

        return spec;
    } 

    public void DestroyRelic()
    {
        if (Relic != null)
        {
            // Clearing the reference lets GetRelicPropSpec accept the same relic name again.
            UnityEngine.Object.Destroy(Relic.gameObject);
            Relic = null;
        }
    }
}

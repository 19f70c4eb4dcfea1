/*
 * Holds an actor's runtime state: a bitmask of boolean flags, a counter for active-skill
 * usability, and per-skill cooldown accumulators. Update adds the frame time to the level clock
 * and to every skill already tracked by IsSkillCoolDowned or ResetSkillCool, marking each ready
 * once its sum reaches the skill's cool time. Flag setters raise IsDirty only when a bit actually
 * changes, SavingRawFlag gives the mask for saving with the dungeon bit removed, and SetRawFlag
 * restores a mask wholesale.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Inn.Network.API.Definitions.Spec;

public class ActorStatus
{
    /// <summary>
    /// The upper 16 bits form the status-indicator range, so IsInBattle, IsKnockBackFlyDisabled and
    /// IsUsingFakeSkill (bits 19, 22, 23) are the flags here that make NeedToUpdateIndicator true.
    /// </summary>
    private const uint FlagCleared                      = 0u;
    private const uint FlagIsPickable                   = 1u;
    private const uint FlagMustGoDungeon                = 1u << 1;
    private const uint FlagIsPvP                        = 1u << 2;
    private const uint FlagIsSuperArmor                 = 1u << 3;
    private const uint FlagIsSleeping                   = 1u << 4;
    private const uint FlagIsFusionReady                = 1u << 6;
    private const uint FlagIsPaused                     = 1u << 8;
    private const uint FlagIsDoingFusion                = 1u << 9;
    private const uint FlagIsHidden                     = 1u << 10;
    private const uint FlagIsEvolutionMoveDone          = 1u << 11;
    private const uint FlagIsFusionMoveBegun            = 1u << 12;
    private const uint FlagIsFusionMoveDone             = 1u << 13;
    private const uint FlagIsUsingActiveSkill           = 1u << 14;
    private const uint FlagIsReinforceMoveDone          = 1u << 15;
    private const uint FlagIsInBattle                   = 1u << 19;
    private const uint FlagIsKnockBackFlyDisabled       = 1u << 22;
    private const uint FlagIsUsingFakeSkill             = 1u << 23; // 가짜스킬 사용 중
    
    // Status indicator flags
    private const uint FlagMaskStatusIndicator          = 0xFFFF0000;

    private uint RawFlag;
    private Actor ownerActor;

    /// <summary>
    /// A counter rather than a bit: each SetIsActiveSkillUsable(true) adds one and each false
    /// subtracts one, so true, true, false leaves 1 and still reads as usable.
    /// </summary>
    private int FlagIsActiveSkillUsable;

    /// <summary>
    /// Seconds gathered toward each skill's cool time, keyed by skill name.
    /// </summary>
    private Dictionary<string, float> activeSkillAccumCount = new Dictionary<string, float>();
    /// <summary>
    /// The set of tracked skill names, true once the cool time is reached; Update advances only
    /// names present here.
    /// </summary>
    private Dictionary<string, bool> activeSkillReady = new Dictionary<string, bool>();
    public float LevelElapsedInS = 0.0f;

    /// <summary>
    /// Starts true and is set again by SetFlag on any real bit change; this class never clears it.
    /// </summary>
    public bool IsDirty = true;

    public ActorStatus( Actor ownerActor )
    {
        this.RawFlag = FlagCleared;
        this.ownerActor = ownerActor;
    }

    public uint SavingRawFlag
    {
        get 
        {
            // The MustGoDungeon bit is stripped from the copy, so RawFlag 0b111 (pickable,
            // dungeon, PvP) saves as 0b101.
            uint rawFlagToSave = RawFlag;
            rawFlagToSave &= ~FlagMustGoDungeon;
            return rawFlagToSave;
        }
    }
    /// <summary>
    /// Replaces every flag at once and leaves IsDirty untouched.
    /// </summary>
    public void SetRawFlag(uint value) { RawFlag = value; }

    /// <summary>
    /// True when any bit in the upper 16 is set.
    /// </summary>
    public bool NeedToUpdateIndicator { get { return !((RawFlag & FlagMaskStatusIndicator) == FlagCleared); } }

    public void Update()
    {
        // Time.deltaTime is the frame time in seconds, so LevelElapsedInS counts seconds since
        // this status was created.
        LevelElapsedInS += Time.deltaTime;
        AccumAllActiveSkillCool(Time.deltaTime);
    }

    /// <summary>
    /// A first query for a non-basic skill registers it as not ready and returns false; that
    /// registration is what makes Update start counting its cooldown.
    /// </summary>
    public bool IsSkillCoolDowned( SkillSpec skill )
    {
        // 평타는 항상 사용할 수 있음.
        if ( skill.Type == SkillType.Basic )
        {
            return true;
        }

        // a skill not used yet starts its cool time when it is first asked for
        if ( !activeSkillReady.ContainsKey(skill.SkillName) )
        {
            activeSkillReady[skill.SkillName] = false;
        }

        return activeSkillReady[skill.SkillName];
    }

    private void AccumAllActiveSkillCool( float accumVal )
    {        
        // Keys are copied to an array first, because the per-skill step writes to activeSkillReady
        // and writing while enumerating its live keys would throw.
        Dictionary<string, bool>.KeyCollection skillNames = activeSkillReady.Keys;
        string[] stringArray = new string[skillNames.Count];
        skillNames.CopyTo(stringArray, 0);

        // The owner is cast to HeroActor and used unchecked in the loop, so tracking any skill
        // requires a hero owner.
        HeroActor ownerHeroActor = this.ownerActor as HeroActor;
        for (int i = 0; i < stringArray.Length; i++)
        {
            SkillSpec spec = ownerHeroActor.HeroData.HeroSkill.ActiveSkill(stringArray[i]);
            AccumAllActiveSkillCool(spec, accumVal);
        }
    }

    /// <summary>
    /// A ready skill stops accumulating; otherwise the frame time is added, so cool time 5 with
    /// 0.25 s frames becomes ready on the 20th frame.
    /// </summary>
    private void AccumAllActiveSkillCool( SkillSpec skill, float accumVal )
    {
        float coolTime = skill.CoolTime;
        if ( activeSkillReady.ContainsKey(skill.SkillName) && activeSkillReady[skill.SkillName] == true )
        {
            return;
        }

        if ( !activeSkillAccumCount.ContainsKey(skill.SkillName) )
        {
            activeSkillAccumCount[skill.SkillName] = 0.0f;
        }

        activeSkillAccumCount[skill.SkillName] += accumVal;

        if ( activeSkillAccumCount[skill.SkillName] >= coolTime )
        {
            activeSkillReady[skill.SkillName] = true;
        }
    }

    /// <summary>
    /// The sum goes to zero and the skill is marked not ready, which also registers an untracked
    /// skill so Update starts counting it.
    /// </summary>
    public void ResetSkillCool( SkillSpec skill )
    {
        // 평타는 쿨다운을 할 필요가 없음.
        if ( skill.Type == SkillType.Basic )
        {
            return;
        }

        activeSkillAccumCount[skill.SkillName] = 0.0f;
        activeSkillReady[skill.SkillName] = false;
    }

    public void SetIsPickable( bool value ) { SetFlag( FlagIsPickable,	value ); }
    public void SetMustGoDungeon( bool value ) { SetFlag( FlagMustGoDungeon, value ); }
    public void SetIsPvP( bool value ) { SetFlag( FlagIsPvP, value ); }
    public void SetIsKnockBackFlyDisabled( bool value) { SetFlag(FlagIsKnockBackFlyDisabled, value); }
    public void SetIsInBattle( bool value ) { SetFlag( FlagIsInBattle, value ); }
    public void SetIsSleeping( bool value ) { SetFlag( FlagIsSleeping, value ); }
    public void SetIsSuperArmor( bool value ) { SetFlag( FlagIsSuperArmor, value ); }
    public void SetIsFusionReady( bool value ) { SetFlag( FlagIsFusionReady, value ); }
    public void SetIsFusionMoveBegun( bool value ) { SetFlag( FlagIsFusionMoveBegun, value ); }
    public void SetIsFusionMoveDone( bool value ) { SetFlag( FlagIsFusionMoveDone,	value ); }
    public void SetIsUsingActiveSkill( bool value ) { SetFlag( FlagIsUsingActiveSkill, value ); }
    public void SetIsUsingFakeSkill( bool value ) { SetFlag( FlagIsUsingFakeSkill, value ); }
    public void SetIsPaused( bool value ) { SetFlag( FlagIsPaused, value ); }
    public void SetIsDoingFusion( bool value ) { SetFlag( FlagIsDoingFusion, value ); }
    public void SetIsHidden( bool value ) { SetFlag( FlagIsHidden, value ); }
    public void SetIsEvolutionMoveDone( bool value ) { SetFlag( FlagIsEvolutionMoveDone, value ); }
    public void SetIsReinforceMoveDone( bool value ) { SetFlag( FlagIsReinforceMoveDone, value ); }

    public bool IsPickable { get { return HasFlag( FlagIsPickable ); } }
    public bool MustGoDungeonGate { get { return HasFlag( FlagMustGoDungeon ); } }        
    public bool IsPvP { get { return HasFlag( FlagIsPvP ); } }        
    public bool IsKnockBackFlyDisabled { get { return HasFlag(FlagIsKnockBackFlyDisabled); } }        
    public bool IsInBattle { get { return HasFlag( FlagIsInBattle ); } }
    public bool IsSleeping { get { return HasFlag( FlagIsSleeping ); } }        
    public bool IsSuperArmor { get { return HasFlag( FlagIsSuperArmor ); } } 
    public bool IsFusionReady { get { return HasFlag( FlagIsFusionReady ); } }
    public bool IsFusionMoveBegun { get { return HasFlag( FlagIsFusionMoveBegun ); } }
    public bool IsFusionMoveDone { get { return HasFlag( FlagIsFusionMoveDone ); } }
    public bool IsUsingActiveSkill { get { return HasFlag( FlagIsUsingActiveSkill ); } }
    public bool IsUsingFakeSkill { get { return HasFlag( FlagIsUsingFakeSkill ); } }
    public bool IsPaused { get { return HasFlag( FlagIsPaused ); } }
    public bool IsDoingFusion { get { return HasFlag( FlagIsDoingFusion ); } }
    public bool IsHidden { get { return HasFlag( FlagIsHidden ); } }
    public bool IsEvolutionMoveDone { get { return HasFlag( FlagIsEvolutionMoveDone ); } }
    public bool IsReinforceMoveDone { get { return HasFlag( FlagIsReinforceMoveDone ); } }

    public void SetIsActiveSkillUsable( bool value ) { AddCount( ref FlagIsActiveSkillUsable, value ); }
    public bool IsActiveSkillUsable { get { return IsPositive( FlagIsActiveSkillUsable ); } }

    /// <summary>
    /// Unbounded either way: extra falses push the count below zero, and as many trues are then
    /// needed to recover.
    /// </summary>
    private void AddCount( ref int flag, bool set )
    {
        if ( set )
            flag += 1;
        else
            flag -= 1;
    }

    private bool IsPositive( int flag )
    {
        return flag > 0;
    }

    /// <summary>
    /// The bit is touched only when its state differs, so IsDirty marks real changes and repeated
    /// sets leave it alone.
    /// </summary>
    private void SetFlag( uint flag, bool value )
    {
        if (value)
        {
            if (!HasFlag(flag))
            {
                this.RawFlag |= flag;
                this.IsDirty = true;
            }
        }
        else
        {
            if (HasFlag(flag))
            {
                this.RawFlag &= ~flag;
                this.IsDirty = true;
            }
        }
    }
    /// <summary>
    /// Every bit of flag must be set, so a multi-bit mask tests for all of its bits.
    /// </summary>
    private bool HasFlag( uint flag )
    {
        return (this.RawFlag & flag) == flag;
    }

    /// <summary>
    /// Prints the party and three flags on separate lines; an OwnerPartyID of 0 prints as no party.
    /// </summary>
    public string ToDebugString( HeroData heroData )
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();        
        if ( heroData.OwnerPartyID != 0L )
        {
            sb.AppendFormat( "party:{0}\n", heroData.OwnerPartyID );
        }
        else
        {
            sb.AppendLine( "no party" );
        }

        if ( this.IsPickable ) sb.AppendLine( "Pickable" );
        if ( this.MustGoDungeonGate ) sb.AppendLine( "MustGoDungeonGate" );
        if ( this.IsPvP ) sb.AppendLine( "IsPVP" );

        return sb.ToString();        
    }

    /// <summary>
    /// Bracketed colour tags mark a set state in ffff00 and an unset one in 999999; after the
    /// eleven codes comes one entry per active-skill slot.
    /// </summary>
    public string ToDebugSingleLineString( HeroData heroData )
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendFormat( "{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}/{8}/{9}/{10} ",
            this.IsPickable ? "[ffff00]Pi[-]" : "[999999]Pi[-]",
            this.MustGoDungeonGate ? "[ffff00]Dn[-]" : "[999999]Dn[-]",
            this.IsPvP ? "[ffff00]Pv[-]" : "[999999]Pv[-]",
            this.IsInBattle ? "[ffff00]Ib[-]" : "[999999]Ib[-]",
            heroData.Actor.DevMeshIsEnabled ? "[ffff00]Me[-]" : "[999999]Me[-]",
            this.IsSleeping ? "[ffff00]Sl[-]" : "[999999]Sl[-]",
            this.IsSuperArmor ? "[ffff00]Sp[-]" : "[999999]Sp[-]",
            this.IsPaused ? "[ffff00]Ps[-]" : "[999999]Ps[-]",
            this.IsUsingActiveSkill ? "[ffff00]Us[-]" : "[999999]Us[-]",
            this.IsActiveSkillUsable ? "[ffff00]Fd[-]" : "[999999]Fd[-]",
            this.IsHidden ? "[ffff00]Hd[-]" : "[999999]Hd[-]" );

        List<SkillSpec> skills = heroData.HeroSkill.ActiveSkills;
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i] != null)
            {
                // IsSkillCoolDowned registers any skill it has not seen yet, so building this
                // string starts cooldowns for those skills.
                if (IsSkillCoolDowned(skills[i]))
                    sb.AppendFormat("[ffff00]{0}[-]", i + 1);
                else
                    sb.AppendFormat("[999999]{0}[-]", i + 1);
            }
            else
            {
                // An empty slot shows as a grey x instead of its 1-based index.
                sb.AppendFormat("[999999]x[-]");
            }
        }

        return sb.ToString();
    }
}

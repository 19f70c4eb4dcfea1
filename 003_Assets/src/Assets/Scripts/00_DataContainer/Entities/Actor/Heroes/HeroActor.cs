/*
 * Drives one hero or monster actor on top of Actor. It owns the per-actor controls for movement,
 * action, sound, buffs and skills, and forwards status queries to the buff control. Each frame
 * UpdateChild runs the current HeroActorState, removes dead enemies once no actor targets them,
 * and, for heroes in a working party, checks on a two-second countdown whether a boost button may
 * be offered. Damage drains the shield list before HP, while CheckAsDead and Rebirth flip AmIAlive
 * and fire optional death and rebirth callbacks. Clicks go through UserClickEvent, whose default
 * handler rolls for props dropped on the level floor, and Init must run first because it builds
 * the state, aggro and effect objects.
 */
using Assets._02.Scripts.Game.CommonUI;

using Assets._02.Scripts.Game.MainLobby;

using Assets._02.Scripts.Game.SimpleInn;

using Assets._02.Scripts.Game.UserTraceLog;

using Assets._02.Scripts.Network.API;

using Assets._02.Scripts.Network.DataModel;

using Inn.Network.API.Definitions.Buff;

using Inn.Network.API.Definitions.Spec;

using Inn.Network.API.Definitions.Types;

using Inn.Utils.Maths;

using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using Random = System.Random;



public class HeroActor : Actor

{

	#region 컨트롤 오브젝트

	public HeroActorMoveControl moveControl;

	public HeroActorActionControl actionControl;

	public HeroActorSoundControl soundControl;

	public HeroActorBuffControl buffControl;

	public HeroActorSkillHandler skillHandler;

	public BuffIconGroupControl buffIconController;

	public HeroActorEffectManager EffectManager;

	#endregion



	#region 컨텍스트





	public TacticsContext Tactics;

	public HeroActorSpec HeroActorSpec;

	public HeroData HeroData;



	public SkillSpec CurrentSkillSpec;

	#endregion







	class ShieldInfo

	{

		public float value;

		public BuffInstance buffInstance;

	}



	/// <summary>
	/// Active shields in insertion order; BreakShield always drains the earliest entry first, and
	/// each entry keeps its source buff so RemoveShield and GetShieldMax can find it.
	/// </summary>
	private List<ShieldInfo> Shield = new List<ShieldInfo>();



	private HeroActor actionTargetActor;

	/// <summary>
	/// Refreshed only through the ActionTargetActor setter; TargetChange writes the backing field
	/// directly, so it leaves this time unchanged.
	/// </summary>
	private DateTime actionTargetActorSetTime;

	public AggroPointControl AggroPointControl { get; private set; }



	public int targetDoorIndex;



	public bool PropDropped { get; set; }

	public bool EventPropDropped { get; set; }

	public bool GoldPropDropped { get; set; }

	public bool GemPropDropped { get; set; }



	#region 객체

	public GameObject projectile;

	public bool AmIAlive;

	public PropActor HoldingProp = null;





	public int SeatIndex;



	public GameObject Line;



	public HeroActor ActionTargetActor

	{

		get { return actionTargetActor; }

		// Every assignment through this setter stamps the local clock time, which
		// ActionTargetActorSetTime then exposes.
		private set

		{

			actionTargetActor = value;

			actionTargetActorSetTime = DateTime.Now;

		}

	}

	public DateTime ActionTargetActorSetTime { get { return actionTargetActorSetTime; } }



	public int SleepInterventionCount = 0;

	public int SleepRewardGold = 0;



	public int FormationIndex { get; set; }



	public bool isKilled = false;



	public SkinnedMeshRenderer skin;

	#endregion

	#region 상태



	#region 행동상태

	public HeroActorState actorState;

	#endregion



	public int DoorIndex;

	public GameObject SleepEffect = null;

	public GameObject AuraEffect = null;

	public PropActor BuffProp;

	#endregion



	#region Reserve Level

	/// <summary>

	/// 다음레벨 지정할 때 1차 예약값

	/// </summary>

	public LevelData ReservedLevelToMoveIn { get; private set; }



	/// <summary>
	/// Moves this hero's pending reservation to another level. The old level is released first so
	/// the hero is never booked in two levels, and passing null cancels the reservation without
	/// adding a new one.
	/// </summary>
	public void ReserveLevelToMoveIn(LevelData lvData)

	{

		if (ReservedLevelToMoveIn != null)

		{

			ReservedLevelToMoveIn.RemoveHeroFromReservation(HeroData);

		}



		ReservedLevelToMoveIn = lvData;



		if (lvData != null)

		{

			lvData.ReserveToBeAdded(HeroData);

		}

	}

	#endregion



	/// <summary>
	/// Counts how many actors currently have this one as their target, through TargetChange's
	/// Add/Sub calls; UpdateChild keeps a dead enemy alive while this is above zero.
	/// </summary>
	private int targetedActors = 0; // Targeted 된 적의 수



	public HeroPickingIndicator PickingIndicator;





	/// <summary>

	/// 일단 치고 보는 Delegate

	/// </summary>

	public delegate void UserClickEventDelegate();

	public UserClickEventDelegate UserClickEvent;



	#region 쉴드

	/// <summary>
	/// Several shields can stack, including more than one entry for the same buff instance; each
	/// starts at the given value v.
	/// </summary>
	public void AddShield(BuffInstance instance, float v)

	{

		Shield.Add(new ShieldInfo { buffInstance = instance, value = v });

	}



	public void RemoveShield(BuffInstance instance)

	{

		// Removes every entry tied to this instance, not just the first, so duplicates added for
		// one buff vanish together.
		Shield.RemoveAll(shieldInfo => shieldInfo.buffInstance == instance);

	}



	/// <summary>
	/// Sum of the remaining values, for example entries of 30 and 12.5 give 42.5; an empty list
	/// gives 0.
	/// </summary>
	public float GetShield()

	{

		float shield = 0;

		Shield.ForEach(shieldInfo => shield += shieldInfo.value);

		return shield;

	}



	public float GetShieldMax()

	{

		float shieldMax = 0;

		// Sums each source buff's spec Shield value, which is the full amount rather than what
		// remains after damage.
		Shield.ForEach(shieldInfo => shieldMax += shieldInfo.buffInstance.buffSpec.Shield );

		return shieldMax;

	}



	/// <summary>
	/// Spends damage on shields in list order and returns what is left over for HP. For example,
	/// shields [30, 50] and damage 40: the first gives 30 and is removed, which leaves 10, the
	/// second drops to 40, and 0 is returned. The index only advances when a shield survives,
	/// because RemoveAt shifts the next entry into slot i.
	/// </summary>
	private float BreakShield(float damage)

	{

		for (int i = 0; i < Shield.Count && damage > 0; )

		{

			var breakValue = Math.Min(Shield[i].value, damage);

			Shield[i].value -= breakValue;

			damage -= breakValue;



			if (Shield[i].value <= 0.0f)

				Shield.RemoveAt(i);

			else

				++i;

		}



		return damage;

	}



	/// <summary>
	/// Clicks left to ignore before the default click handler may roll for a drop again; it starts
	/// at 0, so the first click can already drop.
	/// </summary>
	private int hitCountAftLastDumpProp;

	private int hitCountMaxBetweenDumpProp = 10;



	/// <summary>
	/// Shields absorb first, and HP changes only if damage passes through them. For example, CurHP
	/// 100 and 45.7 leftover damage gives (int)54.3 = 54, because the cast truncates. Leftover
	/// damage larger than CurHP clamps HP to 0 instead of going negative.
	/// </summary>
	public void Damage(float value)

	{

		var shieldBreakedValue = BreakShield(value);



		if (shieldBreakedValue > 0.0f)

		{

			var tempCurHP = this.HeroData.Parameters.CurHP;



			if (tempCurHP < shieldBreakedValue)

				tempCurHP = 0;

			else

				tempCurHP = (int)(tempCurHP - shieldBreakedValue);



			// The new HP goes through HeroProcedure instead of being written to Parameters here.
			HeroProcedure.ModifyCurrentHP(this.HeroData, tempCurHP);

		}

	}

	#endregion



	#region 상태

	#region 제한된 행동

	/// <summary>
	/// The limited-action, unusual-condition and immunity overloads below all delegate to
	/// buffControl, which holds the actual flags.
	/// </summary>
	public bool Is(LimitedAction limit)

	{

		return buffControl.Is(limit);

	}



	public void On(LimitedAction limit)

	{

		buffControl.On(limit);

	}



	public void Off(LimitedAction limit)

	{

		buffControl.Off(limit);

	}

	#endregion



	#region 특수 상태

	public bool Is(UnusualCondition condition)

	{

		return buffControl.Is(condition);

	}



	/// <summary>
	/// Uses buffControl's Or check, as distinct from the Is overload above; the difference between
	/// the two lives in buffControl.
	/// </summary>
	public bool Or(UnusualCondition condition)

	{

		return buffControl.Or(condition);

	}



	public void On(UnusualCondition condition)

	{

		buffControl.On(condition);

	}



	public void Off(UnusualCondition condition)

	{

		buffControl.Off(condition);

	}



	public void Clear(UnusualCondition condition)

	{

		buffControl.Clear(condition);

	}

	#endregion



	#region 면역

	public bool Is(ImmuneType immune)

	{

		return buffControl.Is(immune);

	}



	public void On(ImmuneType immune)

	{

		buffControl.On(immune);

	}



	public void Off(ImmuneType immune)

	{

		buffControl.Off(immune);

	}

	#endregion

	#endregion



	#region 타겟

	/// <summary>

	/// 타겟을 확정한다.

	/// </summary>

	/// <param name="newTarget">타겟</param>

	public void TargetChange(HeroActor newTarget)

	{

		if (actionTargetActor != null)

		{

			actionTargetActor.SubTargetedActor();

		}



		actionTargetActor = newTarget;



		if (actionTargetActor != null)

		{

			actionTargetActor.AddTargetedActor();

		}

	}

	#endregion







	#region 애니메이션 컨트롤

	/// <summary>
	/// The paused flag is the inverse of playing, and UpdateChild skips actorState updates while
	/// paused.
	/// </summary>
	public void PlayAnimation(bool b)

	{

		actionControl.PlayAnimation(b);

		Status.SetIsPaused(!b);

	}



	#endregion



	#region 버프 관리

	public void AddBuff(BuffSpec buffSpec, HeroActor attacker)

	{

		buffControl.AddBuff(buffSpec, attacker);

	}





	public void RemoveBuff(BuffInstance buffInstance, bool forceRemove)

	{

		buffControl.RemoveBuff(buffInstance, forceRemove);

	}

	#endregion



	#region 특수상태 이펙트 관리 (deprecated)

	/// <summary>
	/// At most one effect object per condition, because Dictionary.Add would throw on a duplicate
	/// key.
	/// </summary>
	private Dictionary<UnusualCondition, GameObject> effects = new Dictionary<UnusualCondition, GameObject>();

	public void AddEffect(UnusualCondition condition, GameObject effect)

	{

		// Any previous effect for this condition is destroyed and removed first, so the Add below
		// cannot hit a duplicate key.
		RemoveEffect(condition);

		effects.Add(condition, effect);

	}



	public void RemoveEffect(UnusualCondition condition)

	{

		if (effects.ContainsKey(condition))

		{

			var go = effects[condition];

			Destroy(go);

			effects.Remove(condition);

		}

	}

	#endregion



	private void DestroyBuffProp()

	{

		if (BuffProp != null)

		{

			BuffProp.Destroy();

			BuffProp = null;

		}

	}



	/// <summary>
	/// Clears props, effects, the tavern head event and damage texts. UpdateChild calls this before
	/// destroying a dead enemy so nothing attached outlives it.
	/// </summary>
	public void DestroyAllAttachments()

	{

		RemoveAllProps();

		DestroyAllEffects();



		this.TavernHeadEvent.ClearAll();

		this.HeroData.DestroyDamageTexts();

	}



	#region 이펙트 관리

	public override void HideAllEffects()

	{

		// Only SleepEffect is toggled here; AuraEffect has its own DestroyAuraEffect.
		SleepEffect.SetActive(false);

	}



	public override void RevealAllEffects()

	{

		SleepEffect.SetActive(true);

	}



	public override void DestroyAllEffects()

	{

		// DestroyImmediate removes the object at once instead of at the end of the frame.
		DestroyImmediate(SleepEffect);

	}



	public void DestroyAuraEffect()

	{

		DestroyImmediate(AuraEffect);

	}



	/// <summary>
	/// Covers the three prop kinds this actor can own: the held prop, the relic kept in HeroData,
	/// and the buff prop.
	/// </summary>
	public override void RemoveAllProps()

	{

		DestroyHoldingProp();

		HeroData.DestroyRelic();

		DestroyBuffProp();

	}

	#endregion



	#region 액터 초기화

	/// <summary>
	/// Resets the actor for reuse. InitBase runs first. TargetChange(null) releases any old
	/// target's counter before this actor's own counter is zeroed. The actor then starts in a
	/// stopped Stand state at speed 1.0. Fresh AggroPointControl and EffectManager objects are
	/// created on every call, the default click handler is restored, and all drop flags are
	/// cleared.
	/// </summary>
	public void Init()

	{

		InitBase();

		TargetChange(null);

		targetedActors = 0;



		moveControl.Init();



		actorState = ActorStateProcedure.CreateNewState(HeroActorStateType.Stand, this);

		moveControl.Stop();



		AmIAlive = true;

		isKilled = false;

		CurrentActorSpeed = 1.0f;



		Status.SetIsPickable(true);



		SetDefaultClickEventHandler();



		skillHandler.Init(this);



		AggroPointControl = new AggroPointControl(this);

		EffectManager = new HeroActorEffectManager(this);



		PropDropped = false;

		EventPropDropped = false;

		GoldPropDropped = false;

		GemPropDropped = false;

		IsBoostButtonActivated = false;

	}



	/// <summary>
	/// Without HeroData only a BattleCry state keeps updating, and everything below needs HeroData.
	/// </summary>
	protected override void UpdateChild()

	{

		if (HeroData == null)

		{

			if (this.actorState != null && this.actorState.type == HeroActorStateType.BattleCry)

			{

				this.actorState.UpdateState();

			}



			return;

		}



		// 몬스터 사망 시 오브젝트 파괴

		if (HeroData.FoeType == ActorFoeType.ENEMY && !HeroData.Actor.AmIAlive && HeroData.Actor.isKilled &&

			targetedActors == 0 && !CarpetActive)

		{

			// An enemy is torn down only when it is dead, marked killed, targeted by no actor, and
			// CarpetActive is off, so attackers still holding it as target keep it in the scene.
			HeroProcedure.RemoveHeroFromContainingLevel(this);

			DestroyAllAttachments();

			Destroy(gameObject);

		}



		// UpdateState

		if (!Status.IsPaused && actorState != null)

		{

			actorState.UpdateState();

		}



		// Boost checks only run while the hero belongs to a working party and has an action type.
		if (HeroData.WorkingDungeonPartyInfo.workingParty != null)

		{

			var boostable = false;

			// Counts down every frame; the managers are queried only when it reaches zero, and a
			// negative result restarts the 2-second wait.
			boostCheckTime -= Time.deltaTime;



			if (HeroData.ActionType == null)

			{

				return;

			}

			if (boostCheckTime <= 0)

			{

				// Action types other than these four leave boostable false, which just restarts
				// the timer.
				switch (this.HeroData.ActionType.GetRepresentativeType())

				{

					case HeroActionType.Cooking:

						boostable = RestaurantDataManager.IsBoostable();

						break;

					case HeroActionType.Alchemy:

						boostable = AlchemyDataManager.IsBoostable();

						break;

					case HeroActionType.FloorReinforcing:

						boostable = Assets._02.Scripts.InnCustomizing.FloorReinforces.FloorReinforce.IsBoostable();

						break;

					case HeroActionType.ItemModifying:

						boostable = BlacksmithLaborManager.IsBoostable();

						break;

				}



				if (boostable == false)

					boostCheckTime = 2f;

			}



			// boostable is true only on the frame a check succeeded; the timer restarts and the
			// indicator still needs a 10 roll, no active button, normal speed 1.0, and an active
			// tactic whose name contains "Labor".
			if (boostable)

			{

				boostCheckTime = 2f;

				if (GameInstance.Instance.RollDice100(10)

					&& IsBoostButtonActivated == false

					&& CurrentActorSpeed == 1.0f 

					&& this.Tactics.ActiveTactics != null && this.Tactics.ActiveTactics.UniqueName.Contains("Labor"))

					TurnOnBoostIndicator(this.HeroData.WorkingDungeonPartyInfo.workingParty.Type);

			}

		}

	}



	#endregion



	#region 레벨 진입 전후 처리

	public void InitializeForLevel()

	{

		soundControl.InitializeForLevel();

	}



	public void FinalizeForLevel()

	{

		ClearEventStates();

		soundControl.finalizeForLevel();

	}



	/// <summary>
	/// Only actors that are seated (SeatIndex not -1) or using a bed have an event state for the
	/// level to clear.
	/// </summary>
	public void ClearEventStates()

	{

		if (SeatIndex != -1 || HeroData.UsingBed != null)

		{

			if (ContainingLevel != null)

			{

				ContainingLevel.ClearEventState(this);

			}

		}

	}



	public void ClearOldStatus()

	{

		if (Status.IsUsingActiveSkill)

		{

			HeroData.ActiveSkillController.RemoveUsingActiveSkillStatus();

		}

	}



	private void DeleteAnimationClip(Animation animation, string clipID)

	{

		if (animation.GetClip(clipID) != null)

		{

			animation.RemoveClip(clipID);

		}

	}



	#endregion



	#region 상태 변화

	/// <summary>
	/// While MANACUTTED is on, every state change is ignored and the current state keeps running.
	/// Otherwise the old state is finalized before the new one is created and started, so exit
	/// logic always runs before entry logic.
	/// </summary>
	public void ChangeState(HeroActorStateType newType, object param)

	{

		if (Is(UnusualCondition.MANACUTTED))

		{

			return;

		}



		if (actorState != null)

		{

			actorState.FinalizeState();

		}



		actorState = ActorStateProcedure.CreateNewState(newType, this, param);

		actorState.StartState();

	}



	public void ChangeState(HeroActorStateType newType)

	{

		ChangeState(newType, null);

	}

	#endregion



	#region 몬스터 사망

	/// <summary>

	/// 사망 선고용 method

	/// </summary>

	public void CheckAsDead()

	{

		if (AmIAlive == false)

		{

			return;

		}



		TargetChange(null);



		AmIAlive = false;

		this.TavernHeadEvent.ClearAll();

		this.CombatHeadEvent.SetVisibility(false);

		this.HeroData.StopTactics();



		buffControl.ClearAll();

		if (this.HeroData.FoeType == ActorFoeType.ENEMY)

		{

			HeroProcedure.GiveKillReward(this.HeroData); // 킬 보상

			ContainingLevel.OnEnemyKilled(this.HeroData);

		}

		else

		{

			ContainingLevel.OnFriendKilled(this.HeroData);

		}



		DestroyBuffProp();



		Status.SetIsInBattle(false);

		Status.SetIsActiveSkillUsable(false);



		AggroPointControl.Clear();



		DestroyPickingNoti();



		// HeroActorController에 쳐들어오는 Hero True

		// onHeroDeath Delegate를 통해 처리

		if (onHeroDeath != null)

		{

			// Holds at most one handler, since Set_OnHeroDeath replaces it rather than adding to
			// it.
			onHeroDeath();

		}

	}



	/// <summary>
	/// Stored as a single Action assigned through Set_OnHeroDeath; Clear_OnHeroDeath sets it back
	/// to null.
	/// </summary>
	private event Action onHeroDeath;

	public void Set_OnHeroDeath(Action action)

	{

		onHeroDeath = action;

	}



	public void Clear_OnHeroDeath()

	{

		onHeroDeath = null;

	}



	private event Action onHeroRebirth;

	public void Set_OnHeroRebirth(Action action)

	{

		onHeroRebirth = action;

	}

	public void Clear_OnHeroRebirth()

	{

		onHeroRebirth = null;

	}

	/// <summary>
	/// Brings the hero back at full HP, truncated from MaxHP(false) to an int. The position is
	/// taken from the relic before DestroyRelic runs further down, and reversing that order would
	/// lose it. Tactics restart, and rendering, hit box and combat head display are turned back on
	/// before the rebirth callback fires.
	/// </summary>
	public void Rebirth()

	{

		AmIAlive = true;

		isKilled = false;



		HeroProcedure.ModifyCurrentHP(HeroData, Convert.ToInt32(HeroData.Parameters.MaxHP(false)));



		if (HeroData.Relic != null)

		{

			moveControl.SetPosition(HeroData.Relic.Position);

		}



		HeroData.StartTactics();



		this.moveControl.Stop();

		HeroData.DestroyRelic();



		TurnOnRendering();

		actionControl.ActorAction_HitBox_Activate();



		this.CombatHeadEvent.SetVisibility(true);



		if (onHeroRebirth != null)

		{

			onHeroRebirth();

		}

	}



	/// <summary>

	/// #stage_연습전투

	/// 연습전투시 부활 후 다음 던전으로 이동하는 것이 아니라 연습전투 시작 지점으로 이동.

	/// 따라서 부활등에 필수적인 tactics 활성화는 하지 않아 tactics 초기화가 필요하지 않은 것을

	/// 이유로 부활과 유사한 로직을 가진 아래 함수를 작성하였다.

	/// </summary>

	public void RebirthWithoutTatics()

	{

		AmIAlive = true;

		isKilled = false;



		HeroProcedure.ModifyCurrentHP(HeroData, Convert.ToInt32(HeroData.Parameters.MaxHP(false)));

		this.moveControl.Stop();

		HeroData.DestroyRelic();



		TurnOnRendering();

		actionControl.ActorAction_HitBox_Activate();

	}

	#endregion



	protected override void DisableMesh__TEST()

	{

		base.DisableMesh__TEST();



		// A dead hero is shown through its relic, so the relic's skinned and plain mesh renderers
		// are hidden together with the actor's own.
		if (HeroData != null && HeroData.Relic != null && HeroData.Relic.gameObject != null)

		{

			foreach (var v in HeroData.Relic.gameObject.GetComponentsInChildren(typeof(Renderer)))

			{

				// 스킨 처리된 HCardRelic

				if (v is SkinnedMeshRenderer ||

					// Generate 씬에서 가비지 수집을 목적으로 생성된 HCardRelic

					v is MeshRenderer)

				{

					v.GetComponent<Renderer>().enabled = false;

				}

			}

		}



		// The hit box is switched off only inside an inn level; elsewhere it stays clickable while
		// hidden.
		if (ContainingLevel != null && ContainingLevel.IsInnLevel)

		{

			actionControl.boxConnector.TurnOffHitBox();

		}



		if (actionControl.boxConnector.ShadowObject != null && actionControl.boxConnector.ShadowObject.activeSelf)

		{

			actionControl.boxConnector.ShadowObject.SetActive(false);

		}

	}



	protected override void EnableMeshes__TEST()

	{

		// A section-clear hide stays in force and ignores this request.
		if(IsTurnOffBySectionClear__TEMP == true)

			return;



		// A living hero shows its own meshes, while a dead one shows only its relic's renderers.
		// The hit box is re-enabled in both cases, and the shadow only for the living.
		if (AmIAlive == true)

		{

			base.EnableMeshes__TEST();

		}



		if (AmIAlive == false && HeroData.Relic != null)

		{

			foreach (var v in HeroData.Relic.gameObject.GetComponentsInChildren(typeof(Renderer)))

			{

				// 스킨 처리된 HCardRelic

				if (v is SkinnedMeshRenderer ||

					// Generate 씬에서 가비지 수집을 목적으로 생성된 HCardRelic

					v is MeshRenderer)

				{

					v.GetComponent<Renderer>().enabled = true;

				}

			}

		}



		actionControl.boxConnector.TurnOnHitBox();



		if (AmIAlive == true && actionControl.boxConnector.ShadowObject != null && !actionControl.boxConnector.ShadowObject.activeSelf)

		{

			actionControl.boxConnector.ShadowObject.SetActive(true);

		}

	}



	#region 체인지 글러브

	protected override void DisableSoundSource() { }



	protected override void EnableSoundSource() { }

	#endregion



	#region 의사방울, 화장실, 던전 지시

	/// <summary>
	/// Sets the dungeon-gate flag only when it is not already set; DungeonReached clears it.
	/// </summary>
	public void RecallForDungeon()

	{

		if (Status.MustGoDungeonGate == false)

			Status.SetMustGoDungeon(true);

	}



	public void RecallForBasement()

	{

		if (Status.MustGoDungeonGate == false)

			Status.SetMustGoDungeon(true);



		// The escape interrupt is set only if this tactic is not already running, so repeated
		// recalls do not restart it.
		if (Tactics.isTheSameTactics("PartyCalleeForBasement") == false)

			Tactics.SetInterrupt(TacticsContext.InterruptFlagType.EscapeToSafePosition, "PartyCalleeForBasement");

	}



	public void DungeonReached() { Status.SetMustGoDungeon(false); }

	#endregion



	#region 음료수

	public void CreateDrinkProp()

	{

		// Spawns the drink named in the spec and attaches it at the right-hand swap point;
		// FindByName is assumed to return a spec, since spec.UniqueName is read without a check.
		PropActorSpec spec = GameInstance.Instance.PropActorSpec.FindByName(this.HeroActorSpec.DrinkProp);

		HoldingProp = GameInstance.Instance.ActorController.CreateProp(spec.UniqueName);

		HoldingProp.PropActorSpec = spec;

		GameObject reference = actionControl.boxConnector.EventHandSwap_R;

		HoldingProp.Init(reference, reference.transform.position, reference.transform.eulerAngles, ContainingLevel);

	}





	/// <summary>
	/// Either throws the held drink on the floor or just destroys it. `this == null` uses Unity's
	/// overloaded equality, which is true once the object has been destroyed.
	/// </summary>
	public void DumpDrinkProp()

	{

		if (this == null || gameObject == null)

		{

			return;

		}



		if (HoldingProp == null)

		{

			return;

		}



		// Failing the 30 roll, or a prop already dropped by this actor, destroys the drink
		// instead, so each actor drops at most one.
		if (GameInstance.Instance.RollDice100(30) == false || PropDropped == true)

		{

			DestroyHoldingProp();

			return;

		}



		PropDropped = true;



		Vector3 touchPlace = HoldingProp.transform.position;

		// The height is set from the level's rendering root plus half the trash height, so the
		// prop rests on the floor instead of at hand height.
		touchPlace.y = ContainingLevel.LvRendering.transform.position.y + HoldingProp.PropActorSpec.TrashHeight / 2.0f;



		// float와 float 랜덤의 조합이 필요

		float xRand = UnityEngine.Random.value * 2 - 1.0f;

		// Each value lies in [-1, 1]. For example, a radius of 0.5 and xRand of -0.4 shift x by
		// -0.2.
		float zRand = UnityEngine.Random.value * 2 - 1.0f;



		touchPlace.x += HoldingProp.PropActorSpec.TrashDropRangeRadius * xRand;

		touchPlace.z += HoldingProp.PropActorSpec.TrashDropRangeRadius * zRand;



		// Reparented to the effect root so the prop no longer follows the hero's hand.
		CommonProcedure.SetParent(GameInstance.Instance.EffectBase, HoldingProp.gameObject);



		HoldingProp.transform.position = touchPlace;

		float rotX = HoldingProp.PropActorSpec.TrashRotationX;

		float rotY = HoldingProp.PropActorSpec.TrashRotationY;

		float rotZ = HoldingProp.PropActorSpec.TrashRotationZ;



		// A spec rotation of exactly 360 means "pick a random angle" on that axis.
		if (rotX == 360.0f)

		{

			rotX = UnityEngine.Random.value * 360.0f;

		}



		if (rotY == 360.0f)

		{

			rotY = UnityEngine.Random.value * 360.0f;

		}



		if (rotZ == 360.0f)

		{

			rotZ = UnityEngine.Random.value * 360.0f;

		}



		// Only rotX is applied; the Y and Z euler components are set to 0.
		Vector3 newRotate = new Vector3(rotX, 0, 0);

		HoldingProp.transform.eulerAngles = newRotate;



		HoldingProp.moveControl.Stop();

		HoldingProp.ChangeState(PropAnimationType.Drop_01);

		HoldingProp.SetSelfDestroyTime(60.0f);

		HoldingProp.EnablePicking();

		HoldingProp.SetClickAdvertisementHandler();

	}

	#endregion



	#region 드랍 프랍



	/// <summary>
	/// Spawns one trash beaker on the floor under the hero for the listed level types and returns
	/// false for any other type, for a null level, if a prop was already dropped, or if creation
	/// fails. The prop is parented through the level's rendering root and then placed at the hero's
	/// local x and z, at half its trash height.
	/// </summary>
	private bool DumpTrash()

	{

		if (ContainingLevel == null)

		{

			return false;

		}



		// 이미 프랍 드랍 시 리턴

		if (PropDropped == true)

		{

			return false;

		}



		string propName = string.Empty;



		switch (ContainingLevel.Spec.Type)

		{

			case LevelType.BASEMENT:

			case LevelType.DUNGEON_SECTION:

			case LevelType.DUNGEON_SHOP:

			case LevelType.PVE:

			case LevelType.PLANTATION:

			case LevelType.INN:

			case LevelType.CARPENTRY:

			case LevelType.FLOORREINFORCE:

			case LevelType.RESTAURANT:

			case LevelType.ALCHEMYROOM:

				propName = "Beaker_01";

				break;

			default:

				return false;

		}



		PropActor newTrash = GameInstance.Instance.ActorController.CreateProp(propName);



		if (newTrash == null)

		{

			return false;

		}



		newTrash.PropActorSpec = GameInstance.Instance.PropActorSpec.FindByName(propName);



		// The flag is set only after creation succeeds, so a failed spawn still allows a later
		// attempt.
		PropDropped = true;

		GameObject reference = ContainingLevel.LvRendering.gameObject;

		newTrash.Init(reference, reference.transform.position, reference.transform.eulerAngles, ContainingLevel);



		newTrash.transform.localPosition = new Vector3(

			transform.localPosition.x,

			newTrash.PropActorSpec.TrashHeight / 2.0f,

			transform.localPosition.z);



		float rotX = newTrash.PropActorSpec.TrashRotationX;

		float rotY = newTrash.PropActorSpec.TrashRotationY;

		float rotZ = newTrash.PropActorSpec.TrashRotationZ;



		if (rotX == 360.0f)

		{

			rotX = UnityEngine.Random.value * 360.0f;

		}



		if (rotY == 360.0f)

		{

			rotY = UnityEngine.Random.value * 360.0f;

		}



		if (rotZ == 360.0f)

		{

			rotZ = UnityEngine.Random.value * 360.0f;

		}



		Vector3 newRotate = new Vector3(rotX, 0, 0);

		newTrash.transform.eulerAngles = newRotate;



		newTrash.ChangeState(PropAnimationType.Drop_01);

		newTrash.SetSelfDestroyTime(ClientConstants.InnTrashDuration);

		newTrash.EnablePicking();

		newTrash.SetClickAdvertisementHandler();



		return true;

	} // DumpTrash()

	

	/// <summary>

	/// 드랍이벤트아이템

	/// </summary>

	/// <returns></returns>

	private bool DumpEventItem()

	{

		if (ContainingLevel == null)

		{

			return false;

		}



		if (EventPropDropped == true)

		{

			return false;

		}



		string propName = string.Empty;



		switch (ContainingLevel.Spec.Type)

		{

			case LevelType.BASEMENT:

			case LevelType.DUNGEON_SECTION:

			case LevelType.DUNGEON_SHOP:

			case LevelType.PVE:

			case LevelType.PLANTATION:

			case LevelType.INN:

			case LevelType.CARPENTRY:

			case LevelType.FLOORREINFORCE:

			case LevelType.RESTAURANT:

			case LevelType.ALCHEMYROOM:

				propName = "Rollpaper_01";

				break;

			default:

				return false;

		}



		PropActor newRollpaper = GameInstance.Instance.ActorController.CreateProp(propName);



		if (newRollpaper == null)

		{

			return false;

		}



		newRollpaper.PropActorSpec = GameInstance.Instance.PropActorSpec.FindByName(propName);



		EventPropDropped = true;

		GameObject reference = ContainingLevel.LvRendering.gameObject;

		newRollpaper.Init(reference, reference.transform.position, reference.transform.eulerAngles, ContainingLevel);



		newRollpaper.transform.localPosition = new Vector3(

			transform.localPosition.x,

			newRollpaper.PropActorSpec.TrashHeight / 2.0f,

			transform.localPosition.z);



		float rotX = newRollpaper.PropActorSpec.TrashRotationX;

		float rotY = newRollpaper.PropActorSpec.TrashRotationY;

		float rotZ = newRollpaper.PropActorSpec.TrashRotationZ;



		if (rotX == 360.0f)

		{

			rotX = UnityEngine.Random.value * 360.0f;

		}



		if (rotY == 360.0f)

		{

			rotY = UnityEngine.Random.value * 360.0f;

		}



		if (rotZ == 360.0f)

		{

			rotZ = UnityEngine.Random.value * 360.0f;

		}



		Vector3 newRotate = new Vector3(rotX, 0, 0);

		newRollpaper.transform.eulerAngles = newRotate;



		newRollpaper.ChangeState(PropAnimationType.Drop_01);

		newRollpaper.SetSelfDestroyTime(ClientConstants.InnTrashDuration);

		newRollpaper.EnablePicking();

		newRollpaper.SetClickItemCollectHandler();



		return true;

	}



	/// <summary>
	/// Same placement steps as DumpTrash for the gold prop. Only a null level, the level type and a
	/// failed creation stop it here, and a collect-gold click handler is attached.
	/// </summary>
	private bool DumpGoldProp()

	{

		if (ContainingLevel == null)

		{

			return false;

		}



		string propName = string.Empty;



		switch (ContainingLevel.Spec.Type)

		{

			case LevelType.BASEMENT:

			case LevelType.DUNGEON_SECTION:

			case LevelType.DUNGEON_SHOP:

			case LevelType.PVE:

			case LevelType.PLANTATION:

			case LevelType.INN:

			case LevelType.CARPENTRY:

			case LevelType.FLOORREINFORCE:

			case LevelType.ALCHEMYROOM:

			case LevelType.RESTAURANT:

				propName = "TouchGold_01";

				break;

			default:

				return false;

		}



		PropActor newGold = GameInstance.Instance.ActorController.CreateProp(propName);



		if (newGold == null)

		{

			return false;

		}



		newGold.PropActorSpec = GameInstance.Instance.PropActorSpec.FindByName(propName);



		// Set after spawning; DumpGoldProp itself does not read it before spawning.
		GoldPropDropped = true;

		GameObject reference = ContainingLevel.LvRendering.gameObject;

		newGold.Init(reference, reference.transform.position, reference.transform.eulerAngles, ContainingLevel);



		newGold.transform.localPosition = new Vector3(

			transform.localPosition.x,

			newGold.PropActorSpec.TrashHeight / 2.0f,

			transform.localPosition.z);



		float rotX = newGold.PropActorSpec.TrashRotationX;

		float rotY = newGold.PropActorSpec.TrashRotationY;

		float rotZ = newGold.PropActorSpec.TrashRotationZ;



		if (rotX == 360.0f)

		{

			rotX = UnityEngine.Random.value * 360.0f;

		}



		if (rotY == 360.0f)

		{

			rotY = UnityEngine.Random.value * 360.0f;

		}



		if (rotZ == 360.0f)

		{

			rotZ = UnityEngine.Random.value * 360.0f;

		}



		Vector3 newRotate = new Vector3(rotX, 0, 0);

		newGold.transform.eulerAngles = newRotate;



		newGold.ChangeState(PropAnimationType.Drop_01);

		newGold.SetSelfDestroyTime(ClientConstants.InnTrashDuration);

		newGold.EnablePicking();

		newGold.SetClickGoldPropCollectHandler();



		return true;

	}



	/// <summary>
	/// Same placement steps for the gem prop, guarded by GemPropDropped, with a collect-gem click
	/// handler.
	/// </summary>
	private bool DumpGemProp()

	{

		if (ContainingLevel == null)

		{

			return false;

		}



		if (GemPropDropped == true)

		{

			return false;

		}



		string propName = string.Empty;



		switch (ContainingLevel.Spec.Type)

		{

			case LevelType.BASEMENT:

			case LevelType.DUNGEON_SECTION:

			case LevelType.DUNGEON_SHOP:

			case LevelType.PVE:

			case LevelType.PLANTATION:

			case LevelType.INN:

			case LevelType.CARPENTRY:

			case LevelType.FLOORREINFORCE:

			case LevelType.RESTAURANT:

			case LevelType.ALCHEMYROOM:

				propName = "TouchGemme_01";

				break;

			default:

				return false;

		}



		PropActor newGemme = GameInstance.Instance.ActorController.CreateProp(propName);



		if (newGemme == null)

		{

			return false;

		}



		newGemme.PropActorSpec = GameInstance.Instance.PropActorSpec.FindByName(propName);



		GemPropDropped = true;

		GameObject reference = ContainingLevel.LvRendering.gameObject;

		newGemme.Init(reference, reference.transform.position, reference.transform.eulerAngles, ContainingLevel);



		newGemme.transform.localPosition = new Vector3(

			transform.localPosition.x,

			newGemme.PropActorSpec.TrashHeight / 2.0f,

			transform.localPosition.z);



		float rotX = newGemme.PropActorSpec.TrashRotationX;

		float rotY = newGemme.PropActorSpec.TrashRotationY;

		float rotZ = newGemme.PropActorSpec.TrashRotationZ;



		if (rotX == 360.0f)

		{

			rotX = UnityEngine.Random.value * 360.0f;

		}



		if (rotY == 360.0f)

		{

			rotY = UnityEngine.Random.value * 360.0f;

		}



		if (rotZ == 360.0f)

		{

			rotZ = UnityEngine.Random.value * 360.0f;

		}



		Vector3 newRotate = new Vector3(rotX, 0, 0);

		newGemme.transform.eulerAngles = newRotate;



		newGemme.ChangeState(PropAnimationType.Drop_01);

		newGemme.SetSelfDestroyTime(ClientConstants.InnTrashDuration);

		newGemme.EnablePicking();

		newGemme.SetClickGemPropCollectHandler();



		return true;

	}

	#endregion



	#region 대장간



	public void CreateBlacksmithBoxProp()

	{

		PropActorSpec spec = GameInstance.Instance.PropActorSpec.FindByName("Box_01");

		HoldingProp = GameInstance.Instance.ActorController.CreateProp(spec.UniqueName);

		HoldingProp.PropActorSpec = spec;



		// Falls back to IndicatorPos with a warning when the model has no EventMaking point, so
		// the box is still attached somewhere.
		GameObject reference = actionControl.boxConnector.EventMaking;

		if (reference == null)

		{

			gartaVel.Engine.Log.LoggerLT.Warning("no EventMaking point.");

			reference = actionControl.boxConnector.IndicatorPos;

		}



		HoldingProp.Init(reference, reference.transform.position, reference.transform.eulerAngles, ContainingLevel);

	}



	#endregion



	#region 식당



	/// <summary>
	/// Same box creation and attach-point fallback as CreateBlacksmithBoxProp.
	/// </summary>
	public void CreateRestaurantBoxProp()

	{

		PropActorSpec spec = GameInstance.Instance.PropActorSpec.FindByName("Box_01");

		HoldingProp = GameInstance.Instance.ActorController.CreateProp(spec.UniqueName);

		HoldingProp.PropActorSpec = spec;



		GameObject reference = actionControl.boxConnector.EventMaking;

		if (reference == null)

		{

			gartaVel.Engine.Log.LoggerLT.Warning("no EventMaking point.");

			reference = actionControl.boxConnector.IndicatorPos;

		}



		HoldingProp.Init(reference, reference.transform.position, reference.transform.eulerAngles, ContainingLevel);

	}



	#endregion



	#region 연금실



	/// <summary>
	/// Same box creation and attach-point fallback as CreateBlacksmithBoxProp.
	/// </summary>
	public void CreateAlchemyRoomBoxProp()

	{

		PropActorSpec spec = GameInstance.Instance.PropActorSpec.FindByName("Box_01");

		HoldingProp = GameInstance.Instance.ActorController.CreateProp(spec.UniqueName);

		HoldingProp.PropActorSpec = spec;



		GameObject reference = actionControl.boxConnector.EventMaking;

		if (reference == null)

		{

			gartaVel.Engine.Log.LoggerLT.Warning("no EventMaking point.");

			reference = actionControl.boxConnector.IndicatorPos;

		}



		HoldingProp.Init(reference, reference.transform.position, reference.transform.eulerAngles, ContainingLevel);

	}



	#endregion



	#region 화장실



	/// <summary>

	/// 바스켓 & 플레이트를 소멸시킵니다.

	/// </summary>

	public void DestroyHoldingProp()

	{

		if (HoldingProp != null)

		{

			HoldingProp.Destroy();

			HoldingProp = null;

		}

	}

	#endregion



	#region 슈퍼아머 관련

	public void WearSuperArmor()

	{

		Status.SetIsSuperArmor(true);

	}



	public void RemoveSuperArmor()

	{

		Status.SetIsSuperArmor(false);

	}

	#endregion



	#region 액티브 스킬 전용 색쓰는 부분



	public void WearUsingSkillColor(Color color)

	{



	}



	/// <summary>
	/// Each Wear method tints the main color and outline (width 0.05) in its own color; the
	/// matching Remove methods all undo both through RemovePetrify.
	/// </summary>
	public void WearPetrify()

	{

		MaterialControl.MainColorControl.ShowMainColor(new Color(0.2745f, 0.2745f, 0.2745f));

		MaterialControl.OutlineControl.ShowOutLine(new Color(0.4f, 0.4f, 0.4f), 0.05f);

	}



	public void WearBurn()

	{

		MaterialControl.MainColorControl.ShowMainColor(new Color(1f, 0.6f, 0f));

		MaterialControl.OutlineControl.ShowOutLine(new Color(1f, 0.6f, 0f), 0.05f);

	}



	public void WearPoison()

	{

		MaterialControl.MainColorControl.ShowMainColor(new Color(0.6549f, 1f, 0f));

		MaterialControl.OutlineControl.ShowOutLine(new Color(0.6549f, 1f, 0f), 0.05f);

	}



	public void WearFreezing()

	{

		MaterialControl.MainColorControl.ShowMainColor(new Color(0f, 0.8745f, 1f));

		MaterialControl.OutlineControl.ShowOutLine(new Color(0f, 0.8745f, 1f), 0.05f);

	}



	public void RemovePetrify()

	{

		MaterialControl.MainColorControl.HideMainColor();

		MaterialControl.OutlineControl.HideOutline();

	}



	public void RemoveBurn()

	{

		RemovePetrify();

	}



	public void RemovePoison()

	{

		RemovePetrify();

	}



	public void RemoveFreezing()

	{

		RemovePetrify();

	}



	/// <summary>
	/// Hides rim light and outline but leaves the main color, which differs from RemovePetrify.
	/// </summary>
	public void RemoveSkillColor()

	{

		MaterialControl.RimControl.HideRimLight();

		MaterialControl.OutlineControl.HideOutline();

	}



	#endregion



	public void CleanIndicators()

	{

		if(PickingIndicator != null)

			PickingIndicator.RemoveIndicator();

	}



	#region 울트라콤보



	public int PickingCount { get; private set; }



	/// <summary>
	/// PickingCount is only changed here and in Pick; nothing in this class reads it.
	/// </summary>
	public void ResetPickingCount()

	{

		PickingCount = 0;

	}



	public void Pick()

	{

		PickingCount++;

	}

	#endregion



	#region 드랍쓰레기



	/// <summary>



	/// 인게임 경제유틸리티 : 몬스터 클릭시 일정 확률로 쓰레기 드랍.



	/// </summary>



	/// <returns>true : 드랍 완료, false : 드랍 미완료</returns>



	/// <param name="percentage">Dump Trash's Percentage. ex)60 / 100</param>



	public bool DumpTrash(int percentage)



	{



		if (GameInstance.Instance.RollDice100(percentage))



		{



			return DumpTrash();



		}



		return false;



	}



	



	public bool DumpGold(int percentage)



	{



		if (GameInstance.Instance.RollDice100(percentage))



		{



			return DumpGoldProp();



		}



		return false;



	}



	



	public bool DumpGem(int percentage)



	{



		// Rolls through RollDice10000 while the other drops use RollDice100, so the same argument
		// is judged on a different roll.
		if (GameInstance.Instance.RollDice10000(percentage))



		{



			return DumpGemProp();



		}



		return false;



	}



	/// <summary>

	/// 이벤트 롤페이퍼 아이템을 드랍시킴

	/// </summary>

	public bool DumpEventItem(int percentage)

	{

		// The ConquestHuntress event must be active before the roll is made at all.
		if (CommonCalculator.IsEventActivated(GameInstance.Instance.PlayerData.AccountData.EventInfo, LimitedEventType.ConquestHuntress) &&

			GameInstance.Instance.RollDice100(percentage))

		{

			return DumpEventItem();

		}

		else

		{

			return false;

		}

	}

	#endregion



	#region InnSpawnMonster region

	/// <summary>

	/// 휘슬 이벤트로 인하여 생성된 숙소 몬스터 클릭 시 호출

	/// </summary>

	public void OnClickEventInnSpawnedMonster()

	{

		if (actorState.type == HeroActorStateType.Run)

		{

			GameObject reference = this.actionControl.boxConnector.HitBoxes[0].gameObject;



			PropActorSpec weaponSpec = GameInstance.Instance.PropActorSpec.FindByName("BByongHammer_01");



			if (weaponSpec != null)

			{

				PropActor weapon = GameInstance.Instance.ActorController.CreateProp(weaponSpec.UniqueName);

				Vector3 spawnedPos = reference.transform.position;



				weapon.PropActorSpec = weaponSpec;

				weapon.Init(reference, spawnedPos, reference.transform.eulerAngles, ContainingLevel);

				weapon.DestroySelfAfterAnimation(PropAnimationType.START_01);

			}



			ChangeState(HeroActorStateType.Stand, false);

			

			GameInstance.Instance.ActorController.StartCoroutine(this.InnMonsterDie());

			MainTopPanel.Instance.EmergencyController.IncreaseProgress();

		}

	}



	/// <summary>
	/// Waits half a second so the hammer animation plays before tactics stop and the monster goes
	/// Down.
	/// </summary>
	private IEnumerator InnMonsterDie()

	{

		yield return new WaitForSeconds(0.5f);



		this.Tactics.StopTactics();



		AmIAlive = false;

		ChangeState(HeroActorStateType.Down, false);



		yield break;

	}



	public void SetDefaultClickEventHandler()

	{

		UserClickEvent = OnPickInnHero;

	}



	public void SetClickEventHandler(UserClickEventDelegate handler)

	{

		UserClickEvent = handler;

	}



	private void ResetHitCountAftLastDumpProp()

	{

		hitCountAftLastDumpProp = hitCountMaxBetweenDumpProp;

	}



	/// <summary>
	/// Default inn click. It advances a hidden-hero emergency quest while it is still below its
	/// clear count. Drops are then tried in a fixed order: trash, event item, gold, then gem, with
	/// the first success stopping the chain and starting a cooldown. For example, after a drop the
	/// counter is 10, the next 10 clicks only decrement it, and the 11th click rolls again.
	/// </summary>
	private void OnPickInnHero()

	{

		#region 응급퀘스트 (이벤트형)

		// 현재로서는 응급퀘스트에 대해 하드코딩된 방식으로 구현할 수밖에 없음

		// 응급 유틸 갱신

		MainQuestDataManager mqdManager = GameInstance.Instance.PlayerData.MainQuestDataManager;

		long curInstanceId = mqdManager.CurrentInstanceID;

		MainQuestSpec curQuestSpec = mqdManager.CurrentQuestSpec;



		if (curQuestSpec != null)

		{

			if (curQuestSpec.RequestType == PubRequestType.EMERGENCYQUEST 

				&& curInstanceId != 0 

				&& curQuestSpec.PlayingSpec.MissionType == PubEmergencyRequestMissionType.HiddenHero 

				&& mqdManager.CurrentProgress < curQuestSpec.PlayingSpec.ClearConditionNum)

			{

				MainTopPanel.Instance.EmergencyController.IncreaseProgress();

			}

		}

		#endregion



		if (hitCountAftLastDumpProp > 0)

		{

			hitCountAftLastDumpProp--;

		}

		else if (DumpTrash(10))

		{

			ResetHitCountAftLastDumpProp();

		}

		else if (DumpEventItem(10))

		{

			ResetHitCountAftLastDumpProp();

		}

		else if (DumpGold(5))

		{

			ResetHitCountAftLastDumpProp();

		}

		else if (DumpGem(50))

		{

			ResetHitCountAftLastDumpProp();

		}

	}



	public void SetInnSpawnClickHandler()

	{

		UserClickEvent = OnClickEventInnSpawnedMonster;

	}

	#endregion



	/// <summary>

	/// 실패하면 false, 성공하면 true;

	/// </summary>

	public bool ReserveLine()

	{

		// Takes a line object from the level renderer's pool; null means none was available.
		Line = ContainingLevel.LvRendering.ReserverLine();

		if (Line == null)

		{

			return false;

		}



		return true;

	}



	/// <summary>
	/// Hands the line back to the renderer and clears the field; FreeLine is used only through this
	/// method.
	/// </summary>
	public void FreeLine()

	{

		ContainingLevel.LvRendering.FreeLine(Line);

		Line = null;

	}



	public float CurrentActorSpeed {get; private set; }



	/// <summary>
	/// Applies one speed to every animation state on this object. UpdateChild offers a boost only
	/// while the speed is exactly 1.0.
	/// </summary>
	public void SetAnimSpeed(float speed)

	{

		CurrentActorSpeed = speed;



		if (this != null && gameObject != null)

		{

			var anim = gameObject.GetComponent<Animation>();

			int numClips = anim.GetClipCount();

			string[] keyList = new string[numClips];

			int i = 0;



			// Enumerating an Animation yields its AnimationStates; keyList is sized by clip count
			// and filled as each state's speed is set.
			foreach (AnimationState state in anim)

			{

				keyList[i] = state.name;

				anim[keyList[i++]].speed = CurrentActorSpeed;

			}



		}

	}



	GameObject debugCollisionCylinder;

	public void DebugDrawCollisionCircle()

	{

		if (this == null || gameObject == null)

		{

			return;

		}



		debugCollisionCylinder =

			CommonProcedure.CreateInstance("DebugCylinderYellow");



		CommonProcedure.SetParent(gameObject, debugCollisionCylinder);



		Vector3 newScale = Vector3.one;

		// Diameter scaled by the model scale. For example, CollisionRadius 0.5 and ModelScale 2
		// give 0.5 on x and z, with a fixed height of 4.
		newScale.x = HeroActorSpec.CollisionRadius * 2 / HeroActorSpec.ModelScale;

		newScale.z = HeroActorSpec.CollisionRadius * 2 / HeroActorSpec.ModelScale;

		newScale.y = 4;

		debugCollisionCylinder.transform.localScale = newScale;

	}



	public void DebugEraseCollisionCircle()

	{

		if (debugCollisionCylinder != null)

		{

			Destroy(debugCollisionCylinder);

		}

	}



	#region 자동 터치 안내창

	private FingerKickNotiControl pickingNotiControl = null;

	public bool HasPickingNotiControl()

	{

		return !(pickingNotiControl == null);

	}



	/// <summary>
	/// Replaces any previous notice control without hiding it first; CheckAsDead removes it through
	/// DestroyPickingNoti.
	/// </summary>
	public void CreatePickingNotiIndicator()

	{

		pickingNotiControl = new FingerKickNotiControl(this);

		pickingNotiControl.Show();

	}



	public void DestroyPickingNoti()

	{

		if (pickingNotiControl != null)

		{

			pickingNotiControl.Hide();

			pickingNotiControl = null;

		}

	}

	#endregion



	private void OnDestroy()

	{

	}



	/// <summary>
	/// Seconds left until the next boost check in UpdateChild, reset to 2 after each check.
	/// </summary>
	private float boostCheckTime = 2f;

	/// <summary>
	/// Maps the labor type to its boost button and sets IsBoostButtonActivated for those four types
	/// only; any other type creates nothing and leaves the flag unchanged.
	/// </summary>
	private void TurnOnBoostIndicator(HeroLaborEventType type)

	{

		ButtonIndicator boostIndicator = null;

		switch (type)

		{

			case HeroLaborEventType.AlchemyItem:

				IsBoostButtonActivated = true;

				boostIndicator = this.TavernHeadEvent.ButtonIndicatorManager.Create(ButtonIndicatorType.BoostAlchemy) as BoostAlchemyIndicator;

				((BoostAlchemyIndicator)boostIndicator).OwnerActor = this;

				break;

			case HeroLaborEventType.CookingFood:

				IsBoostButtonActivated = true;

				boostIndicator = this.TavernHeadEvent.ButtonIndicatorManager.Create(ButtonIndicatorType.BoostCook) as BoostCookingIndicator;

				((BoostCookingIndicator)boostIndicator).OwnerActor = this;

				break;

			case HeroLaborEventType.FloorReinforce:

				IsBoostButtonActivated = true;

				boostIndicator = this.TavernHeadEvent.ButtonIndicatorManager.Create(ButtonIndicatorType.BoostFloorReinforce) as BoostFloorReinforceIndicator;

				((BoostFloorReinforceIndicator)boostIndicator).OwnerActor = this;

				break;

			case HeroLaborEventType.ModifyingItem:

				IsBoostButtonActivated = true;

				boostIndicator = this.TavernHeadEvent.ButtonIndicatorManager.Create(ButtonIndicatorType.BoostModifyItem) as BoostModifyingItemIndicator;

				((BoostModifyingItemIndicator)boostIndicator).OwnerActor = this;

				break;

		}

	}



	public bool IsBoostButtonActivated { get; set; }



	/// <summary>
	/// Restores normal speed and clears the flag, which together let UpdateChild offer a new boost
	/// later.
	/// </summary>
	public void DeactiveBoostWork()

	{

		SetAnimSpeed(1.0f);

		IsBoostButtonActivated = false;

	}



	/// <summary>

	/// Targeting 하는 적 setter

	/// </summary>

	public void AddTargetedActor()

	{

		targetedActors++;

	}



	/// <summary>

	/// Targeting 하는 적 setter

	/// </summary>

	public void SubTargetedActor()

	{

		// Floors at zero so an extra release cannot make the count negative.
		if (targetedActors == 0)

		{

			return;

		}



		targetedActors--;

	}



	/// <summary>

	/// Targeting 하는 적 getter

	/// </summary>

	public int GetTargetedActors()

	{

		return targetedActors;

	}



	/// <summary>
	/// While true, UpdateChild does not destroy a dead enemy.
	/// </summary>
	public bool CarpetActive { get; set; }

}

/*
 * Applies and removes status conditions on a HeroActor through a static table built once in the
 * static constructor, one StateClass per condition, indexed by the base-2 logarithm of the
 * condition's flag value. The public Add reads the condition from a BuffSpec and checks the
 * defender against the entry's immune type and defender.Or(state.up). On a first application it
 * spawns the entry's effect clone and runs its enter callback before calling On. The public Remove
 * calls Off and, once the defender no longer reports the condition, removes the effect and runs
 * the leave callback. Freeze also scales the defender's animation speed while it is applied.
 */
using System;
using UnityEngine;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Core;
using Inn.Network.API.Definitions.Buff;
using Inn.GameInstScene;
using Inn.ClientEnv;

public class ConditionProcedure
{
	/// <summary>
	/// Per-condition entry: the immunity checked before applying, the effect template and where to
	/// attach its clones, and the enter and leave callbacks run on the first application and the
	/// final removal.
	/// </summary>
	private class StateClass
	{
		public ImmuneType immune;
		public UnusualCondition up;
		public UnusualCondition down;
		/// <summary>
		/// Inactive template fetched once from CommonEffectManager; null when the effect name is
		/// empty or the lookup yields nothing, which turns off both effect creation and effect
		/// removal for that condition.
		/// </summary>
		public GameObject prefebObject;
		public Vector3 effectOffset;
		/// <summary>
		/// True attaches clones under the indicator position, false under the defender's own
		/// transform; effectOffset is then applied as the local position under that parent.
		/// </summary>
		public bool effectOnHead;
		public Action<HeroActor, HeroActor> enter;
		public Action<HeroActor> leave;
		
		public StateClass(ImmuneType immune, UnusualCondition up, UnusualCondition down, GameObject prefebObject, Vector3 effectOffset, bool effectOnHead, Action<HeroActor, HeroActor> enter, Action<HeroActor> leave)
		{
			this.immune = immune;
			this.up = up;
			this.down = down;
			this.prefebObject = prefebObject;
			this.effectOffset = effectOffset;
			this.effectOnHead = effectOnHead;
			this.enter = enter;
			this.leave = leave;
		}
	}
	
	/// <summary>
	/// Sized by the index of AntiCondition, so every registered condition must have a lower flag
	/// bit; slots for conditions that are not registered stay null.
	/// </summary>
	private static StateClass[] list = null;
	
	static ConditionProcedure()
	{
		// Runs once, on first use of the class; because Add fetches prefabs, GameInstance.Instance
		// and its CommonEffectManager must already exist at that point.
		list = new StateClass[ConvertIndex(UnusualCondition.AntiCondition)];

		//	Condition type	Immune type		Special up		Special down		effect name				
		Add(UnusualCondition.Stun,			ImmuneType.Stun,		UnusualCondition.None,			UnusualCondition.None,			"fx_stun_01/fx_stun_01",					new Vector3( 0.0f, 0.4f, 0.0f), true,	AddStun,			RemoveStun			);
		Add(UnusualCondition.Petrification,	ImmuneType.Petrification,UnusualCondition.None,		UnusualCondition.None,				"fx_petrification_01/fx_petrification_01",	Vector3.zero, true,	AddPetrify,			RemovePetrify		);
		Add(UnusualCondition.Freeze,		ImmuneType.Freeze,		UnusualCondition.None,			UnusualCondition.None,			"fx_freeze_01/fx_freeze_01",				new Vector3( 0.0f, 0.1f, 0.0f), false,	AddFreezing,		RemoveFreezing		);
		Add(UnusualCondition.Confusion,		ImmuneType.Confusion,	UnusualCondition.None,			UnusualCondition.None,			"fx_chaos_01/fx_chaos_01",					Vector3.zero, true,	AddConfusion,		RemoveConfusion		);
		Add(UnusualCondition.Silence,		ImmuneType.Silence,		UnusualCondition.None,			UnusualCondition.None,			"fx_silence_01/fx_silence_01",				Vector3.zero, true,	AddSilence,			RemoveSilence		);
		Add(UnusualCondition.Aggro,			ImmuneType.Aggro,		UnusualCondition.None,			UnusualCondition.ClearAggro,		"fx_aggro_01/fx_aggro_01",					Vector3.zero,					true,	AddAggro,			RemoveAggro			);
		Add(UnusualCondition.ClearAggro,	ImmuneType.ClearAggro,	UnusualCondition.None,			UnusualCondition.Aggro,				"fx_aggro_02/fx_aggro_02",					Vector3.zero,					true,	AddClearAggro,		RemoveClearAggro	);
		Add(UnusualCondition.Poison,		ImmuneType.Poison,		UnusualCondition.None,			UnusualCondition.None,			"fx_toxic_01/fx_toxic_01",					new Vector3( 0.0f, 0.1f, 0.0f), false,	AddPoison,			RemovePoison		);
		Add(UnusualCondition.Burn,			ImmuneType.Burn,		UnusualCondition.None,			UnusualCondition.None,			"fx_burn_01/fx_burn_01",					new Vector3( 0.0f, 0.1f, 0.0f), false,	AddBurn,			RemoveBurn			);
		Add(UnusualCondition.Bleed,			ImmuneType.Bleed,		UnusualCondition.None,			UnusualCondition.None,			"fx_bleed_01/fx_bleed_01",					Vector3.zero, true,	AddBleed,			RemoveBleed			);
		Add(UnusualCondition.Thorn,			ImmuneType.Thorn,		UnusualCondition.None,			UnusualCondition.None,			string.Empty,								Vector3.zero, false,	AddThorn,			RemoveThorn			);
	}
	
	public static void Add(HeroActor defender, HeroActor attacker, BuffSpec buffSpec)
	{
		UnusualCondition condition = buffSpec.ConditionType;
		
		// None has no table entry and would give log2(0), so it is screened out before any lookup.
		if (condition == UnusualCondition.None)
			return;

		StateClass state = GetItem(condition);
		
		// Nothing happens when the defender is immune or defender.Or(state.up) holds.
		if (!defender.Or(state.up) && !defender.Is(state.immune))
		{
			// The effect and the enter callback run only when the condition is newly applied;
			// reapplying an active condition only repeats On and the Freeze speed change.
			if (!defender.Is(condition))
			{
				CreateEffect(defender, condition);
				state.enter(defender, attacker);
			}
			
			defender.On(condition);
			
			// Freeze slows animation by the inverse of the buff's AnimationSpeed: a value of 4
			// gives speed 0.25, and 0 gives float infinity rather than an exception.
			if (condition == UnusualCondition.Freeze)
				defender.SetAnimSpeed(1.0f / buffSpec.AnimationSpeed);
		}
	}

	/// <summary>
	/// Mirror of Add: does nothing unless the defender currently reports the condition.
	/// </summary>
	public static void Remove(HeroActor defender, UnusualCondition condition)
	{
		if (condition == UnusualCondition.None)
			return;		

		if (defender.Is(condition))
		{
			defender.Off(condition);
			
			// Speed is reset to 1 on every Freeze removal call, even if the condition still holds
			// afterwards.
			if (condition == UnusualCondition.Freeze)
				defender.SetAnimSpeed(1.0f);
			
			// Checked again after Off, so the effect removal and the leave callback run only once
			// the condition is actually gone.
			if (!defender.Is(condition))
			{
				StateClass state = GetItem(condition);
				RemoveEffect(defender, condition, state.prefebObject);
				state.leave(defender);
			}
		}
	}
	
	/// <summary>
	/// Registers one table row; the template is deactivated so that only the clones made in
	/// CreateEffect appear in the scene.
	/// </summary>
	private static void Add(UnusualCondition key, ImmuneType immune, UnusualCondition up, UnusualCondition down, string effectName, Vector3 effectOffset, bool effectOnHead, Action<HeroActor, HeroActor> enter, Action<HeroActor> leave)
	{
		GameObject prefebObject = null;
		
		if (!string.IsNullOrEmpty(effectName))
			prefebObject = GameInstance.Instance.CommonEffectManager.GetEffect(effectName);
		
		if (prefebObject != null)
		{
			prefebObject.gameObject.SetActive(false);
		}

		list[ConvertIndex(key)] = new StateClass(immune, up, down, prefebObject, effectOffset, effectOnHead, enter, leave);
	}

	private static StateClass GetItem(UnusualCondition key)
	{
		return list[ConvertIndex(key)];
	}
	
	/// <summary>
	/// Maps a single-bit flag to its bit position: a value of 8 gives log2 8 = 3. The result is
	/// truncated, so a combined value like 12 (about 3.58) also maps to 3.
	/// </summary>
	private static int ConvertIndex(UnusualCondition key)
	{
		return (int)Math.Log((int)key, 2);
	}
	
	private static void CreateEffect(HeroActor defender, UnusualCondition condition)
	{
		StateClass state = GetItem(condition);
		
		if (state != null && state.prefebObject != null)
		{
			GameObject effect = UnityEngine.Object.Instantiate(state.prefebObject) as GameObject;
			effect.gameObject.SetActive(true);
			
			if (state.effectOnHead)
				effect.transform.parent = defender.actionControl.boxConnector.IndicatorPos.transform;
			else
				effect.transform.parent = defender.transform;
			
			// Set after parenting because assigning transform.parent keeps the world position;
			// this places the clone at the offset relative to its new parent.
			effect.transform.localPosition = state.effectOffset;
			
			// The defender keeps the clone under the condition key, and RemoveEffect later asks
			// the defender to remove it by that same key.
			defender.AddEffect(condition, effect);
		}
	}
	
	private static void RemoveEffect(HeroActor defender, UnusualCondition condition, GameObject prefebObject)
	{
		// Conditions without a template never created a clone, so there is nothing to remove.
		if (prefebObject == null)
			return;

		defender.RemoveEffect(condition);
	}
	

	
	/// <summary>
	/// Switches to the stun state unless the defender is Down, then suspends tactics when there are
	/// any.
	/// </summary>
	private static void AddStun(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;

		if (defender.actorState.type != HeroActorStateType.Down)
			defender.ChangeState(HeroActorStateType.Stun);
		
		if (defender.Tactics == null)
		return;
		
		defender.Tactics.SuspendTactics();
	}

	private static void RemoveStun(HeroActor defender)
	{
		if (defender == null)
			return;
		
		if (defender.Tactics != null)
			defender.Tactics.ResumeTactics();
		
		// Standing back up is skipped while Down, so the down state is not overridden.
		if (defender.actorState.type != HeroActorStateType.Down && defender.moveControl != null)
			defender.moveControl.StartStand();
	}
	
	/// <summary>
	/// Add and remove do the same reset: the target is cleared and tactics are stopped, then
	/// HeroData.StartTactics starts them again with the condition flag already changed.
	/// </summary>
	private static void AddConfusion(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		defender.On(UnusualCondition.Confusion);
		defender.TargetChange(null);
		
		if (defender.Tactics != null)
			defender.Tactics.StopTactics();

		defender.HeroData.StartTactics();
	}
	
	private static void RemoveConfusion(HeroActor defender)
	{
		if (defender == null)
			return;
		
		defender.Off(UnusualCondition.Confusion);
		defender.TargetChange(null);
		
		if (defender.Tactics != null)
			defender.Tactics.StopTactics();

		defender.HeroData.StartTactics();
	}
	
	/// <summary>
	/// Silence only blocks skills, through the same LimitedAction.Skill flag that petrify sets.
	/// </summary>
	private static void AddSilence(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		defender.On(LimitedAction.Skill);
	}
	
	private static void RemoveSilence(HeroActor defender)
	{
		if (defender == null)
			return;
		
		defender.Off(LimitedAction.Skill);
	}
	
	private static void AddPetrify(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;

		// Actors without Tactics return here, so they get no animation stop, petrify look or skill
		// lock, while RemovePetrify still runs its steps for them.
		if (defender.Tactics == null)
			return;

		defender.Tactics.SuspendTactics();
		defender.PlayAnimation(false);
		defender.WearPetrify();
		defender.On(LimitedAction.Skill);
	}
	
	private static void RemovePetrify(HeroActor defender)
	{
		if (defender == null)
			return;

		defender.PlayAnimation(true);
		defender.RemovePetrify();
		
		if (defender.Tactics != null)
			defender.Tactics.ResumeTactics();
		
		defender.Off(LimitedAction.Skill);
	}
	
	/// <summary>
	/// Changes to the slumber state and suspends tactics; RemoveSlumber resumes tactics and makes
	/// the actor stand.
	/// </summary>
	private static void AddSlumber(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;

		defender.ChangeState(HeroActorStateType.Slumber);

		if (defender.Tactics != null)
			defender.Tactics.SuspendTactics();
	}
	
	private static void RemoveSlumber(HeroActor defender)
	{
		if (defender == null)
			return;
		
		if (defender.Tactics != null)
			defender.Tactics.ResumeTactics();
		
		if (defender.moveControl != null)
			defender.moveControl.StartStand();
	}
	
	/// <summary>
	/// Blocks movement through LimitedAction.Move; RemoveBind lifts the block.
	/// </summary>
	private static void AddBind(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		defender.On(LimitedAction.Move);
	}
	
	private static void RemoveBind(HeroActor defender)
	{
		if (defender == null)
			return;
		
		defender.Off(LimitedAction.Move);
	}
	
	private static void AddAggro(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		// While attacking, the active tactics are set as preemptive instead of restarting tactics
		// in the middle of the attack.
		if (defender.actorState.IsAttacking())
		{
			if (defender.Tactics != null)
				defender.Tactics.SetPreemptiveTactics(defender.Tactics.ActiveTactics);
		}
		else
		{
			if (defender.Tactics != null)
				defender.Tactics.RestartTactics();
		}		
	}
	
	/// <summary>
	/// Only calls DebugLath.Log, so removing aggro changes no actor state.
	/// </summary>
	private static void RemoveAggro(HeroActor defender)
	{
		DebugLath.Log("Aggro removed");
	}
	
	private static void AddClearAggro(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		DebugLath.Log("Clear Aggro added");
		
		if (defender.actorState.IsAttacking())
		{
			if (defender.Tactics != null)
				defender.Tactics.SetPreemptiveTactics(defender.Tactics.ActiveTactics);
		}
		else
		{
			if (defender.Tactics != null)
				defender.Tactics.RestartTactics();
		}
	}
	
	private static void RemoveClearAggro(HeroActor defender)
	{
		DebugLath.Log("Clear Aggro removed");
	}
	
	/// <summary>
	/// Freeze, poison and burn each apply their visual through a Wear call and set their own flag
	/// again inside the callback.
	/// </summary>
	private static void AddFreezing(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		defender.WearFreezing();
		defender.On(UnusualCondition.Freeze);
	}
	
	private static void RemoveFreezing(HeroActor defender)
	{
		if (defender == null)
			return;
		
		defender.RemoveFreezing();
		defender.Off(UnusualCondition.Freeze);
		
		if (defender.Tactics == null)
			return;
		
		if (defender.Tactics.ActiveTactics == null)
			return;
	}
	
	private static void AddPoison(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		defender.WearPoison();
		defender.On(UnusualCondition.Poison);
	}
	
	private static void RemovePoison(HeroActor defender)
	{
		if (defender == null)
			return;
		
		defender.RemovePoison();
		defender.Off(UnusualCondition.Poison);
	}
	
	private static void AddBurn(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		defender.WearBurn();
		defender.On(UnusualCondition.Burn);
	}
	
	private static void RemoveBurn(HeroActor defender)
	{
		if (defender == null)
			return;
		
		defender.RemoveBurn();
		defender.Off(UnusualCondition.Burn);
	}
	
	/// <summary>
	/// Bleed and thorn only set or clear their flag; thorn has no effect template.
	/// </summary>
	private static void AddBleed(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		defender.On(UnusualCondition.Bleed);
	}
	
	private static void RemoveBleed(HeroActor defender)
	{
		if (defender == null)
			return;
		
		defender.Off(UnusualCondition.Bleed);
	}
	
	private static void AddThorn(HeroActor defender, HeroActor attacker)
	{
		if (defender == null)
			return;
		
		defender.On(UnusualCondition.Thorn);
	}
	
	private static void RemoveThorn(HeroActor defender)
	{
		if (defender == null)
			return;
		
		defender.Off(UnusualCondition.Thorn);
	}
	
}

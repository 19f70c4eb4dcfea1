/*
 * Runs one hero's tactics as a per-frame state machine. A coroutine started in Start ticks the
 * current action processor, and when no action is running or one finishes, Reevaluate walks the
 * active tactics' statements from Index and starts the first whose condition passes. A
 * reevaluation timer limits how often statements are rechecked. Queued preemptive tactics replace
 * the active ones at action boundaries through CheckPreemptiveTactics.
 */
using UnityEngine;
using System.Collections;
using Inn.Network.API.Definitions.Spec;

public class TacticsContext : MonoBehaviour
{
	public enum InterruptFlagType
	{
		None,
		EscapeToSafePosition,
	}
	public HeroActor		OwnerActor;
	public Tactics			ActiveTactics;
	public int				Index;
	public TacticsActionProcessor	ActiveAction;
	/// <summary>
	/// Queued tactics that replace ActiveTactics at the next action boundary; StartTactics clears
	/// this field, so each queued set fires once.
	/// </summary>
	public Tactics			preemptiveTactics = null;
	/// <summary>
	/// Seconds left before Reevaluate may run. The value counts down by frame time while positive,
	/// and a value of 0 or less allows reevaluation.
	/// </summary>
	public float			ReevaluationRemainInS = -1.0f;
	public bool				isSuspended = false;
	public SkillSpec		SelectedSkill = null;
	public bool				DebugResetRequest = false;
	public int				moveUnit;
	public MoveType			moveType;
	public InterruptFlagType	interruptFlag = InterruptFlagType.None;

	// Only Used for debugging
	public string			DevTacticsName = null;
	public string			DevActionProcState = null;

	public string TacticsName
	{
		get
		{
			if (this.ActiveTactics == null)
				return string.Empty;
			return ActiveTactics.UniqueName;
		}
	}

	void Start()
	{
		StartCoroutine(Updater());
	}

	/// <summary>
	/// Loops once per frame. Preemptive tactics are checked before the suspension test, so a queued
	/// set restarts a suspended context, because StartTactics calls ResumeTactics.
	/// </summary>
	IEnumerator Updater()
	{
		while(true){
			if(ActiveAction == null)
			{
				if(GameInstance.IsActorStatusLogging)
					this.DevActionProcState = "None";
				CheckPreemptiveTactics();
			}
			if(DebugResetRequest)
			{
				RestartTactics();
				DebugResetRequest = false;
			}

			if(isSuspended || null == ActiveTactics)
				goto lb_tick_finihsed;

			if(this.ReevaluationRemainInS > 0)
			{
				ReevaluationRemainInS -= Time.deltaTime;
				goto lb_tick_finihsed;
			}

			if(ActiveAction != null)
			{
				TacticsReturn returnValue = ActiveAction.Tick(this);

				switch (returnValue)
				{
					case TacticsReturn.Success:
						ActiveAction = null;
						this.Index = 0;
						ReserveReevaluation();
						CheckPreemptiveTactics();
						goto lb_tick_finihsed;
					case TacticsReturn.SuccNext:
						ActiveAction = null;
						// Advances and wraps around: with 3 statements, Index 2 becomes 3, which
						// is not below StatementCount, so Index returns to 0.
						if (++this.Index >= this.ActiveTactics.StatementCount)
							this.Index = 0;
						ReserveReevaluation();
						CheckPreemptiveTactics();
						goto lb_tick_finihsed;
					case TacticsReturn.Failed:
						ActiveAction = null;
						if (++this.Index >= this.ActiveTactics.StatementCount)
							this.Index = 0;
						ReserveReevaluation();
						CheckPreemptiveTactics();
						goto lb_tick_finihsed;
					// SetIndex keeps ActiveAction and falls through to Reevaluate in this same
					// frame, which replaces the action when a statement reaches Execute.
					case TacticsReturn.SetIndex:
						ReserveReevluationImmediately();
						break;
					case TacticsReturn.Running:
						goto lb_tick_finihsed;
				}
			}

			Reevaluate();

		lb_tick_finihsed:
			yield return null;
		}
	}

	/// <summary>
	/// Arms the timer from the active tactics' ReevaluationInS, or sets it to 0 when there are
	/// none, so the next frame may reevaluate at once.
	/// </summary>
	private void ReserveReevaluation()
	{
		if(this.ActiveTactics != null)
			ReevaluationRemainInS = ActiveTactics.ReevaluationInS;
		else
			ReevaluationRemainInS = 0f;
	}

	private void ReserveReevluationImmediately()
	{
		ReevaluationRemainInS = 0f;
	}

	//-----------------------------------------
	// Public Methods
	//-----------------------------------------
	public void RestartTactics()
	{
		// A queued preemptive set starts first. The timer is then re-armed from the new tactics'
		// ReevaluationInS, which overrides the immediate reevaluation that StartTactics set.
		CheckPreemptiveTactics();

		ActiveAction = null;
		ReserveReevaluation();
		this.Index = 0;
		ResumeTactics();
	}

	public void SuspendTactics()
	{
		this.isSuspended = true;
	}

	public void ResumeTactics()
	{
		this.isSuspended = false;
	}

	public void StopTactics()
	{
		this.ActiveTactics = null;
		this.Index = 0;
		SuspendTactics();
		OwnerActor.ClearOldStatus();
	}

	/// <summary>
	/// Resets all state for newTactics and arms an immediate reevaluation, so its first statement
	/// is tried on the next frame. newTactics must be non-null because its UniqueName is read.
	/// </summary>
	public void StartTactics(Tactics newTactics, bool clearAttachments)
	{
		preemptiveTactics = null;

		ClearInterrupt();

		if (clearAttachments)
		{
			OwnerActor.ClearEventStates();
			OwnerActor.DestroyAllAttachments();
		}

		this.OwnerActor.ClearOldStatus();
		this.OwnerActor.Status.IsDirty = true;
		this.ActiveTactics = newTactics;
		this.ActiveAction = null;
		this.ReserveReevluationImmediately();

		this.Index = 0;
		ResumeTactics();

		DevTacticsName = newTactics.UniqueName;
	}

	public void StartTactics(string tacticsName, bool clearAttachments=true)
	{
		StartTactics(GameInstance.Instance.TacticsManager.FindByName(tacticsName), clearAttachments);
	}

	private void CheckPreemptiveTactics()
	{
		if (preemptiveTactics != null)
		{
			StartTactics(preemptiveTactics, true);
		}
	}

	/// <summary>
	/// Scans statements from Index. A failed condition moves on to the next statement. The first
	/// passing statement's Start result decides whether to skip it, restart, advance, or, on
	/// Running, create the processor that Updater ticks from then on. SetIndex retries the scan.
	/// </summary>
	private void Reevaluate()
	{
		if (ActiveTactics == null)
			return;

		while (true)
		{
			TacticsStatement statement = ActiveTactics.GetAt(this.Index);
			if (null == statement)
			{
				RestartTactics();
				return;
			}

			if (statement.Condition.Evaluate(this) == TacticsReturn.Failed)
			{
				// The statement not satisfied - continue to the next judgment.
				this.Index++;
				continue;
			}

			TacticsReturn startReturn = statement.Action.Start(this);
			switch (startReturn)
			{
				case TacticsReturn.Failed:
					this.Index++;
					CheckPreemptiveTactics();
					return;
				case TacticsReturn.Success:
					RestartTactics();
					CheckPreemptiveTactics();
					return;
				case TacticsReturn.SuccNext:
					this.Index++;
					ReserveReevaluation();
					CheckPreemptiveTactics();
					return;
				case TacticsReturn.SetIndex:
					continue;	// retry reevaluation;
				case TacticsReturn.Running:
					break;
			}

			ActiveAction = statement.Action.Execute(this);
			if (ActiveAction == null)
			{
				RestartTactics();
				return;
			}

			return;
		}
	}

	public void SetInterrupt(InterruptFlagType flag, Tactics newTactics)
	{
		this.interruptFlag = flag;
		this.preemptiveTactics = newTactics;
	}

	public void SetInterrupt(InterruptFlagType flag, string tacticsName)
	{
		SetInterrupt(flag, GameInstance.Instance.TacticsManager.FindByName(tacticsName));
	}

	public void ClearInterrupt()
	{
		this.interruptFlag = InterruptFlagType.None;
	}

	public void SetPreemptiveTactics(Tactics newTactics)
	{
		preemptiveTactics = newTactics;
	}

	public void SetPreemptiveTactics(string tacticsName)
	{
		// The literal text "null" means no change and leaves any already queued tactics in place.
		if (tacticsName == "null")
			return;

		SetPreemptiveTactics(GameInstance.Instance.TacticsManager.FindByName(tacticsName));
	}

	public bool isTheSameTactics(string tacticsName)
	{
		Tactics newTactics = GameInstance.Instance.TacticsManager.FindByName(tacticsName);
		// Casting to object forces a reference comparison, which bypasses any overloaded equality
		// on Tactics.
		if ((object)this.ActiveTactics == (object)newTactics)
			return true;
		return false;
	}
}

/*
 * Runs either a single action or an ordered array of actions across frames for a tactics context,
 * and converts each action's tick result into a TacticsReturn. The processor tracks the current
 * action and whether its OnStateStart has been called, so each action is started once before its
 * first tick.
 */
using UnityEngine;

public class TacticsActionProcessor
{
	public enum Return : int
	{
		Failure = 0,
		Success = 1, 
		Running = 2,		
		
	}
	private bool isSingleAction = false;
	private ActionProcBase[] actions;
	ActionProcBase singleAction;
	int currentActionIndex = 0;
	bool currentActionStarted = false;

	public TacticsActionProcessor(ActionProcBase[] actions)
	{
		this.actions = actions;
	}

	public TacticsActionProcessor(ActionProcBase singleAction)
	{
		this.isSingleAction = true;
		this.singleAction = singleAction;
	}

	public virtual TacticsReturn Start(TacticsContext context)
	{
		if (!HasAction)
			return TacticsReturn.Failed;
		return TacticsReturn.Success;
	}

	private bool HasAction
	{
		get
		{
			if (!isSingleAction)
			{
				if (actions == null || 0 == actions.Length)
					return false;
			}
			else
			{
				if (singleAction == null)
					return false;
			}
			return true;
		}
	}

	public virtual TacticsReturn Tick(TacticsContext context)
	{
		if (!HasAction)
			return TacticsReturn.Failed;

		if(isSingleAction)
		{
			if (!currentActionStarted)
			{
				singleAction.OnStateStart(context);
				this.currentActionStarted = true;
			}
			switch (singleAction.DoTick(context))
			{
				case Return.Success:
					// On completion the active tactics' SuccessType is returned, so the tactics
					// decide between restarting and advancing; plain Success is returned when
					// there are no active tactics.
					if (context.ActiveTactics != null)
						return context.ActiveTactics.SuccessType;
					return TacticsReturn.Success;
				case Return.Failure:
					return TacticsReturn.Failed;
				case Return.Running:
					return TacticsReturn.Running;
			}
		}
		else
		{
			if (currentActionIndex >= actions.Length)
				return TacticsReturn.Success;

			if (!currentActionStarted)
			{
				currentActionStarted = true;
				actions[currentActionIndex].OnStateStart(context);
			}
			switch (actions[currentActionIndex].DoTick(context))
			{
				case Return.Success:
					// Success moves on to the next action and reports Running until the last
					// action finishes. With three actions, the first two successes give Running
					// and the third gives the finish result.
					this.currentActionIndex++;
					this.currentActionStarted = false;
					if (currentActionIndex >= actions.Length)
					{
						if (context.ActiveTactics != null)
							return context.ActiveTactics.SuccessType;
						return TacticsReturn.Success;
					}
					return TacticsReturn.Running;
				case Return.Failure:
					return TacticsReturn.Failed;
				case Return.Running:
					return TacticsReturn.Running;
			}
		}
		return TacticsReturn.Success;
	}
}

/*
 * Owns the one HP gauge widget of an actor, stored as the base class's representative event.
 * CreateHPGauge picks the enemy or the friend prefab and places it under the view texture of the
 * actor's current level. Only then does it clear the old gauge and store the new one, so the
 * manager holds a single gauge at a time.
 */
using UnityEngine;


public class HPGaugeManager : HeadEventItemManagerBase
{
	public HPGaugeManager(Actor targetActor) : base(targetActor)
	{
	
	}

	public HPGauge HPGauge 
	{
		get
		{
			return RepresentativeEvent as HPGauge;
		}
		
		set
		{
			RepresentativeEvent = value;
		}
	}

	public override void Clear()
	{
		if(HPGauge == null)
			return;

		HPGauge.Remove();
		HPGauge = null;
	}

	protected override bool CanBeShown()
	{
		if(TargetActor == null)
			return false;
			
		// A Disabled showing type, which CombatHeadEvent.TurnOffHeadEvent sets, keeps the gauge
		// hidden even when one exists.
		if(TargetActor.CombatHeadEvent.GetCurrentType() == HeadEventType.Disabled)
			return false;

		return true;
	}

	protected override void Show()
	{
		if(HPGauge == null)
			return;

		HPGauge.Show();
	}

	protected override void Hide()
	{
		if(HPGauge == null)
			return;

		HPGauge.Hide();
	}

	public bool IsTheSameHPGauge(HPGauge hpGauge)
	{
		return HPGauge == hpGauge;
	}

	public void CreateHPGauge()
	{
		HeroActor heroActor = TargetActor as HeroActor;
	
		UITexture targetGroup = MainViewTargetGroupController.Instance.GetViewTextureOfLevel(TargetActor.ContainingLevel);
		HPGauge newHPGauge;
		// Actors that are not heroes, and heroes whose foe type is anything other than Friend, get
		// the enemy prefab and no class icon.
		if(heroActor == null||
			heroActor.HeroData.FoeType != Inn.Network.API.Definitions.Types.ActorFoeType.Friend)
		{
			newHPGauge = CommonProcedure.CreateInstanceUnder<HPGauge>(targetGroup.gameObject, "UI2/HeadEvent/HPGaugeEnemy");
		}
		else
		{
			newHPGauge = CommonProcedure.CreateInstanceUnder<HPGauge>(targetGroup.gameObject, "UI2/HeadEvent/HPGaugeFriend");
			newHPGauge.SetClassIcon(heroActor.HeroData.HeroSpec);
		}

		Clear();
		HPGauge = newHPGauge;

		ScreenType screenType = ScreenTypeProcedure.GetScreenType(TargetActor.ContainingLevel);
		newHPGauge.Initialize(TargetActor, screenType, HeadEventType.HPGauge);
	}
}

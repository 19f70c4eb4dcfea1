/*
 * A Unity widget that draws an actor's HP bar above its head, with a class icon and a backing for
 * the icon. It hides by setting alpha to zero instead of deactivating the object, and it works out
 * the depth of all four sprites again on every Show.
 */
using UnityEngine;

using Inn.GameClient;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Network;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class HPGauge : HeadEventUIBase
{
	public UIProgressBar Gauge;
	public UISprite Foreground;
	public UISprite Background;
	public UISprite DecoIcon;
	public UISprite DecoIconBG;

	public override float UiHeight
	{
		get
		{
			return Background.height * Background.transform.localScale.y;
		}
	}

	public override float YOffset
	{
		get
		{
			return 0.2f;
		}
	}

	public override void SetDepth()
	{
		// Each head event gets a depth slot three apart, so UIDepth 2 gives the background
		// BaseMinDepth+6, the foreground +7, the icon background +8 and the icon +9.
		Background.depth = BaseMinDepth + TargetActor.CombatHeadEvent.UIDepth * 3;
		Foreground.depth = Background.depth + 1;
		DecoIconBG.depth = Background.depth + 2;
		DecoIcon.depth = Background.depth + 3;
	}

	void RemoveSelf()
	{
		TargetActor.CombatHeadEvent.HPGaugeManager.Clear();
	}

	public override void Show()
	{
		// The gauge hides itself whenever its view type is not the current main view.
		if(ViewType != MainUiConnector.Instance.CurrentView)
		{
			Hide();
			return;
		}
		
		Background.alpha = 1;
		Foreground.alpha = 1;
		DecoIcon.alpha = 1;
		DecoIconBG.alpha = 1;

		SetDepth();
	}

	public override void Hide()
	{
		Background.alpha = 0;
		Foreground.alpha = 0;
		DecoIcon.alpha = 0;
		DecoIconBG.alpha = 0;
	}

	protected override void UpdateChild()
	{
		var targetHero = TargetActor as HeroActor;

		if(targetHero == null)
			return;

		if(targetHero.AmIAlive == false)
			return;

		var curHPf = (float)targetHero.HeroData.Parameters.CurHP;
		var maxHPf = (float)targetHero.HeroData.Parameters.MaxHP(false);

		// The fill ratio is set directly on each update, so 30 of 120 HP gives 0.25; dead actors
		// and actors that are not heroes keep their last value.
		Gauge.value = curHPf / maxHPf;
	}

	public void SetClassIcon(HeroSpec heroSpec)
	{
		string className = HeroClassIconImageNameProcedure.GetClassSpriteName(heroSpec);
		DecoIcon.spriteName = className;
	}
}

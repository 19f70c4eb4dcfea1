/*
 * Moves a progress bar toward curHP/maxHP by at most one full unit of fill per second, using the
 * frame time as the size of each step.
 */
using UnityEngine;

using Inn.GameClient;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Network;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public static class HPGaugeAnimationProcedure
{
	public static void AnimateGauge(float curHP, float maxHP, UIProgressBar gauge)
	{
		float currentFillAmount = curHP / maxHP;
		float targetFillAmount = gauge.value;

		if(currentFillAmount == targetFillAmount)
			return;

		if(currentFillAmount < targetFillAmount)
		{
			//linear
			targetFillAmount -= UnityEngine.Time.deltaTime;
			// Clamps the step so it never passes the target: fill 0.5 toward 0.45 with deltaTime
			// 0.1 would reach 0.4, so it is set back to 0.45.
			if(currentFillAmount > targetFillAmount)
				targetFillAmount = currentFillAmount;
			gauge.value = targetFillAmount;
		}

		if(currentFillAmount >= targetFillAmount)
		{
			//linear
			targetFillAmount += UnityEngine.Time.deltaTime;
			if(currentFillAmount < targetFillAmount)
				targetFillAmount = currentFillAmount;
			gauge.value = targetFillAmount;
		}
	}
}

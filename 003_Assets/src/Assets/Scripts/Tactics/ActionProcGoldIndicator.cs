/*
 * Stores a minimum and maximum gold amount in public fields at construction and succeeds on its
 * first tick. A pending escape interrupt is cleared first.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ActionProcGoldIndicator : ActionProcBase
{
    public int MinGold;
    public int MaxGold;

    public ActionProcGoldIndicator(TacticsContext context, int minGold, int maxGold)
    {
        this.MinGold = minGold;
        this.MaxGold = maxGold;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        return TacticsActionProcessor.Return.Success;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        context.ClearInterrupt();
        return DoTickNormal(context);
    }
}

/*
 * Create loads the duel reward data table into a private SpecLoader; the class offers no lookups
 * of its own.
 */
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;

public class DuelSpecManager
{
    private SpecLoader<DuelSpec> specManager;

    public static DuelSpecManager Create()
    {
        DuelSpecManager manager = new DuelSpecManager();
        manager.specManager = new SpecLoader<DuelSpec>(SharedConstants.SpecName_DuelSpec_RewardData);

        return manager;
    }
}

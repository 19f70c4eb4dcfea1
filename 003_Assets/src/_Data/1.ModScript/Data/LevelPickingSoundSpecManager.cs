/*
 * Create loads the level picking sound table into a private SpecLoader; the class offers no
 * queries of its own.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;

public class LevelPickingSoundSpecManager
{
    private SpecLoader<LevelPickingSoundSpec> specManager;

    public static LevelPickingSoundSpecManager Create()
    {
        LevelPickingSoundSpecManager manager = new LevelPickingSoundSpecManager();
        manager.specManager = new SpecLoader<LevelPickingSoundSpec>(SharedConstants.SpecName_SoundSpec_LevelPickingSound);

        return manager;
    }
}

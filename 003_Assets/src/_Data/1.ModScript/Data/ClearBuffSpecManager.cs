/*
 * Creates a SpecLoader for the clear buff specs named by SharedConstants; Create is the only place
 * the loader is set.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;

public class ClearBuffSpecManager
{
    private SpecLoader<ClearBuffSpec> specManager;

    public static ClearBuffSpecManager Create()
    {
        ClearBuffSpecManager manager = new ClearBuffSpecManager();
        manager.specManager = new SpecLoader<ClearBuffSpec>(SharedConstants.SpecName_ClearBuff);

        return manager;
    }
}

/*
 * Loads the BGM specs named by SharedConstants through a SpecLoader built in Create, and returns
 * the loader's full spec list from GetAllSpecs.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;

public class BGMSpecManager
{
    private SpecLoader<BGMSpec> specManager;

    public static BGMSpecManager Create()
    {
        BGMSpecManager manager = new BGMSpecManager();
        manager.specManager = new SpecLoader<BGMSpec>(SharedConstants.SpecName_SoundSpec_BGM);

        return manager;
    }

    public List<BGMSpec> GetAllSpecs()
    {
        return specManager.GetAllSpecList();
    }
}

/*
 * Defines prop actor rows and loads them from PropActorSpec_Data into a dictionary keyed by unique
 * name, which FindByName reads.
 */
using System;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class PropActorSpec
{
  public string UniqueName;
  public float ModelScale;
  public string SoundInit;
  public string[] SoundNames;
  public int SoundCount;
  public string EffectMain;
  public bool IsTrash;
  public float TrashHeight;
  public float TrashDropRangeRadius;
  public float TrashRotationX;
  public float TrashRotationY;
  public float TrashRotationZ;
}

public class PropActorSpecManager
{
  private SpecLoader<PropActorSpec> specManager;
  public Dictionary<string, PropActorSpec> ActorNameMap = new Dictionary<string, PropActorSpec>();

  public static PropActorSpecManager Create()
  {
    PropActorSpecManager actorSpecManager = new PropActorSpecManager();
    actorSpecManager.specManager = new SpecLoader<PropActorSpec>("PropActorSpec_Data");
    actorSpecManager.Init();
    return actorSpecManager;
  }

  private void Init()
  {
    List<PropActorSpec> allSpecList = this.specManager.GetAllSpecList();
    for (int index = 0; index < allSpecList.Count; ++index)
    {
      PropActorSpec propActorSpec = allSpecList[index];
      // Whatever the row held, each prop ends up with exactly one sound, its SoundInit.
      propActorSpec.SoundCount = 1;
      propActorSpec.SoundNames = new string[1]{ propActorSpec.SoundInit };
      // Add throws on a repeated or null unique name, so unlike the language managers a bad row
      // stops Create instead of being logged.
      this.ActorNameMap.Add(propActorSpec.UniqueName, propActorSpec);
    }
  }

  public PropActorSpec FindByName(string uniqueName)
  {
    PropActorSpec propActorSpec = (PropActorSpec) null;
    if (this.ActorNameMap.TryGetValue(uniqueName, out propActorSpec))
      return propActorSpec;
    // A missing name throws rather than returning null, so callers must pass a name that exists.
    throw new Exception("Failed to find ActorSpecName : " + uniqueName);
  }
}

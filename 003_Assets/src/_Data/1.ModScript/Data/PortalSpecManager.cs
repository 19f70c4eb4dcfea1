/*
 * Loads portal rows from PortalSpec_Data and gathers each row's five formation ID slots into
 * NewFormationIDs, so later searches can treat them as one list. Lookups by level or by formation
 * ID return the first matching row, or null.
 */
using System;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;

public class PortalSpecManager
{
  /// <summary>
  /// Slots holding this value are left out of NewFormationIDs. It is read during Init, so a later
  /// change doesn't affect lists already built.
  /// </summary>
  public static int InvalidFormationID = 0;
  private SpecLoader<PortalSpec> specManager;
  private List<PortalSpec> portalList;

  public static PortalSpecManager Create()
  {
    PortalSpecManager portalSpecManager = new PortalSpecManager();
    portalSpecManager.specManager = new SpecLoader<PortalSpec>("PortalSpec_Data");
    portalSpecManager.Init();
    return portalSpecManager;
  }

  private void Init()
  {
    this.portalList = new List<PortalSpec>();
    List<PortalSpec> allSpecList = this.specManager.GetAllSpecList();
    foreach (PortalSpec current in allSpecList)
    {
      // Slots 101, 0, 102, 0, 0 give the list [101, 102], in slot order.
      current.NewFormationIDs = new List<int>();
      if (current.NewFormationID1 != PortalSpecManager.InvalidFormationID)
        current.NewFormationIDs.Add(current.NewFormationID1);
      if (current.NewFormationID2 != PortalSpecManager.InvalidFormationID)
        current.NewFormationIDs.Add(current.NewFormationID2);
      if (current.NewFormationID3 != PortalSpecManager.InvalidFormationID)
        current.NewFormationIDs.Add(current.NewFormationID3);
      if (current.NewFormationID4 != PortalSpecManager.InvalidFormationID)
        current.NewFormationIDs.Add(current.NewFormationID4);
      if (current.NewFormationID5 != PortalSpecManager.InvalidFormationID)
        current.NewFormationIDs.Add(current.NewFormationID5);
      this.portalList.Add(current);
    }
  }

  public PortalSpec FindByPortalLevel(int portalLevel)
  {
    return this.portalList.Find((Predicate<PortalSpec>) (x => x.Level == portalLevel));
  }

  public PortalSpec FindByFormationID(int id)
  {
    // A portal matches when any of its kept slots equals id; a search for the invalid ID finds
    // nothing.
    return this.portalList.Find((Predicate<PortalSpec>) (x => x.NewFormationIDs.Exists((Predicate<int>) (y => y == id)) == true));
  }

  public List<PortalSpec> GetAllSpecList()
  {
    // A new list over the same row objects: callers may reorder it freely, but edits to a row show
    // up here too.
    return new List<PortalSpec>((IEnumerable<PortalSpec>) this.portalList);
  }
}

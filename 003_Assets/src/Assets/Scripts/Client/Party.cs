using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// A formation of the player's heroes: hero by position number (1 to 9) and the formation spec.
/// </summary>
public class Party
{
    public long InstanceID { get; private set; }

    public int SpecID { get; private set; }

    public Dictionary<int, HeroData> Heroes { get; private set; }

    public Party(long instanceID, Dictionary<int, HeroData> heroes, int specID)
    {
        InstanceID = instanceID;
        Heroes = heroes;
        SpecID = specID;
    }

    public FormationSpec Spec
    {
        get { return GameInstance.Instance.FormationSpecManager.Find(SpecID); }
    }

    /// <summary>
    /// Hero instance id by position number
    /// </summary>
    public Dictionary<int, long> HeroInstanceIDs
    {
        get { return Heroes.ToDictionary(x => x.Key, x => x.Value.InstanceID); }
    }

    public void SetSpecID(int specID)
    {
        SpecID = specID;
    }

    public void SetHeroes(Dictionary<int, HeroData> heroes)
    {
        Heroes = heroes;
    }
}

/// <summary>
/// Holds the labor party a hero belongs to and the door it works at. Assigning a party resets the
/// door index to -1 until SetDoorIndex is called, and FreeFromLabor clears only the party, leaving
/// the last door index.
/// </summary>
public class HeroDataWorkingParty{
  public HeroDataWorkingParty()
  {
  }

  public HeroLaborEventParty workingParty { get; private set; }

  public int WorkingDoorIndex { get; private set; }

  public bool IsWorking
  {
    get
    {
      if (this.workingParty != null)
        return true;
      return false;
    }
  }

  public void SetWorkingParty(HeroLaborEventParty party)
  {
    this.workingParty = party;
    this.WorkingDoorIndex = -1;
  }

  public void SetDoorIndex(int doorIndex)
  {
    this.WorkingDoorIndex = doorIndex;
  }

  public void FreeFromLabor()
  {
    this.workingParty = (HeroLaborEventParty) null;
  }
}

/// <summary>
/// Keeps a hero's reinforce level and point, both starting at 0. Setters take any value, and the
/// hero counts as fully reinforced from level 5 up.
/// </summary>
public class HeroReinforceLevel{private HeroData hero;

public HeroReinforceLevel(HeroData hero)
{
this.hero = hero;

    this.Level = 0;
    this.Point = 0;
}

public int Level { get; private set; }

public int Point { get; private set; }

public bool IsFullyReinforced
{
get
{
    if (this.Level >= 5)
        return true;
    return false;

}
}

public void SetReinforceLevel(int level)
{
    this.Level = level;
}

public void SetReinforcePoint(int point)
{
    this.Point = point;
}
}

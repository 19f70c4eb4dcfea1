// What the hero inventory may be filtered by: class, then grade.
public enum HeroFilteringType
{
    All,
    Dealer,
    Tanker,
    Archer,
    Magician,
    Supporter,
    Grade1,
    Grade2,
    Grade3,
    Grade4,
    Grade5,
}

using Inn.Network.API.Definitions.Types;

/// <summary>
/// The rarity a hero's grade is shown with (its icon background and frame).
/// </summary>
public static class HeroGradeToRarityProcedure
{
    public static Rarity HeroGradeToRarity(HeroGrade grade)
    {
        if (grade >= HeroGrade.Grade1 && grade <= HeroGrade.Grade9)
        {
            // the grades and the rarities go in the same order
            return (Rarity)(int)grade;
        }

        if (grade == HeroGrade.Random)
        {
            return Rarity.Random;
        }

        return Rarity.Grade1;
    }
}

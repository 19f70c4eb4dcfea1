/*
 * Turns the item generation spec into catalyst odds. Each inner grade from G to B has one
 * frequency column per catalyst rarity, with rarities G to C mapping to FrequencyByCatalystGrade1
 * to 5. Probability divides one grade's frequency by the sum over all six grades in the same
 * column and scales the result to percent. Probability and FrequencyTotal must keep the same
 * rarity-to-column mapping, or the six shares would stop summing to 100.
 */
using Inn.Network.API.Definitions.Spec.ItemGen;
using Inn.Network.API.Definitions.Types;

public static class CatalystPerformanceProcedure
{
    /// <summary>
    /// Sums the six inner grades' frequencies in the column chosen by the catalyst rarity.
    /// </summary>
    private static int FrequencyTotal(Rarity catalystGrade)
    {
        var specG = GameInstance.Instance.ItemGenSpec.GetInnerGradeSpec(ItemInnerGrade.G);
        var specF = GameInstance.Instance.ItemGenSpec.GetInnerGradeSpec(ItemInnerGrade.F);
        var specE = GameInstance.Instance.ItemGenSpec.GetInnerGradeSpec(ItemInnerGrade.E);
        var specD = GameInstance.Instance.ItemGenSpec.GetInnerGradeSpec(ItemInnerGrade.D);
        var specC = GameInstance.Instance.ItemGenSpec.GetInnerGradeSpec(ItemInnerGrade.C);
        var specB = GameInstance.Instance.ItemGenSpec.GetInnerGradeSpec(ItemInnerGrade.B);

        var hundred = 0;
        // A rarity outside G to C matches no case, so the total stays zero.
        switch (catalystGrade)
        {
            case Rarity.G: //g 무색
                hundred = specG.FrequencyByCatalystGrade1 + specF.FrequencyByCatalystGrade1 + specE.FrequencyByCatalystGrade1 + specD.FrequencyByCatalystGrade1 + specC.FrequencyByCatalystGrade1 + specB.FrequencyByCatalystGrade1;
                break;
            case Rarity.F: //g 초록색
                hundred = specG.FrequencyByCatalystGrade2 + specF.FrequencyByCatalystGrade2 + specE.FrequencyByCatalystGrade2 + specD.FrequencyByCatalystGrade2 + specC.FrequencyByCatalystGrade2 + specB.FrequencyByCatalystGrade2;
                break;
            case Rarity.E: //g 파란색
                hundred = specG.FrequencyByCatalystGrade3 + specF.FrequencyByCatalystGrade3 + specE.FrequencyByCatalystGrade3 + specD.FrequencyByCatalystGrade3 + specC.FrequencyByCatalystGrade3 + specB.FrequencyByCatalystGrade3;
                break;
            case Rarity.D: //g 보라색
                hundred = specG.FrequencyByCatalystGrade4 + specF.FrequencyByCatalystGrade4 + specE.FrequencyByCatalystGrade4 + specD.FrequencyByCatalystGrade4 + specC.FrequencyByCatalystGrade4 + specB.FrequencyByCatalystGrade4;
                break;
            case Rarity.C: //g 노란색
                hundred = specG.FrequencyByCatalystGrade5 + specF.FrequencyByCatalystGrade5 + specE.FrequencyByCatalystGrade5 + specD.FrequencyByCatalystGrade5 + specC.FrequencyByCatalystGrade5 + specB.FrequencyByCatalystGrade5;
                break;
        }

        return hundred;
    }

    public static float Probability(ItemInnerGrade innerGrade, Rarity catalystGrade)
    {
        var spec = GameInstance.Instance.ItemGenSpec.GetInnerGradeSpec(innerGrade);

        // As in FrequencyTotal, any rarity without a case keeps the frequency at zero.
        var frequency = 0;
        switch (catalystGrade)
        {
            case Rarity.G: //g 무색
                frequency = spec.FrequencyByCatalystGrade1;
                break;
            case Rarity.F: //g 초록색
                frequency = spec.FrequencyByCatalystGrade2;
                break;
            case Rarity.E: //g 파란색
                frequency = spec.FrequencyByCatalystGrade3;
                break;
            case Rarity.D: //g 보라색
                frequency = spec.FrequencyByCatalystGrade4;
                break;
            case Rarity.C: //g 노란색
                frequency = spec.FrequencyByCatalystGrade5;
                break;
        }

        var frequencyTotal = FrequencyTotal(catalystGrade);
        // Example: frequency 30 over a total of 120 gives 30 / 120 * 100 = 25. The float cast
        // keeps the fraction, where integer division would give 0.
        return ((float)frequency / frequencyTotal) * 100;
    }
}

/*
 * Shows one row of catalyst odds: a grade mark plus the percentage CatalystPerformanceProcedure
 * returns for that inner grade and catalyst rarity, or "-" when that percentage is zero or less.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class CatalystPerformanceDescriptionItem : MonoBehaviour
{
    public UISprite InnerGradeMark;
    public UILabel Probability;

    public void SetDescription(ItemInnerGrade grade, Rarity catalystGrade)
    {
        var probability = CatalystPerformanceProcedure.Probability(grade, catalystGrade);
        // The "0.0#" format shows one or two decimals, so 12.5 gives "12.5%" and 33.333 gives
        // "33.33%".
        Probability.text = string.Format("{0:0.0#}%", probability);
        if (probability <= 0)
        {
            Clear(grade);
        }
        else
        {
            SetGradeMark(grade);
        }
    }

    public void Clear(ItemInnerGrade grade)
    {
        SetGradeMark(grade);
        Probability.text = "-";
    }

    private void SetGradeMark(ItemInnerGrade grade)
    {
        InnerGradeMark.spriteName = EquipmentInnerGradeSpriteNameProcedure.GetInnerGradeSpriteName(grade);
        InnerGradeMark.MakePixelPerfect();
        // The scale is applied after MakePixelPerfect, so the mark ends up 1.2 times its
        // sprite-based size on x and y.
        Vector3 localScale = new Vector3(1.2f, 1.2f, 0.0f);
        InnerGradeMark.transform.localScale = localScale;
    }
}

using Inn.Network.API.Definitions.Types;

public static class EquipmentInnerGradeSpriteNameProcedure
{
    // The mark of an equipment's inner grade, "ui_img_innergrade_01" for Grade1 ...
    public static string GetInnerGradeSpriteName(ItemInnerGrade grade)
    {
        if (grade == ItemInnerGrade.Invalid)
        {
            return string.Empty;
        }

        return string.Format("ui_img_innergrade_{0:00}", (int)grade);
    }
}

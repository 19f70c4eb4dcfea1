using Inn.Network.API.Definitions.Types;

public static class RarityIconNameProcedure
{
    // RarityFrame: the grade's frame over an icon, "ui_icon_rarity_01" for Grade1 ...
    public static string RaritySpriteName(Rarity rarity)
    {
        return string.Format("ui_icon_rarity_{0:00}", (int)rarity + 1);
    }
}

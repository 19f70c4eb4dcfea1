/*
 * Updates the button colour of hero inventory icons based on the current party and a party size
 * limit.
 */
using Assets._02.Scripts.UI2.Win.WinIventory;
using System.Collections.Generic;

public class HeroInventoryControllerCommonProcedure
{
    # region 슬롯그룹 갱신
    /// <summary>
    /// An icon is disabled when any party member shares the first two characters of its UniqueName.
    /// Otherwise it is enabled only while the party is under maxCount. For example, with maxCount 4
    /// and four party heroes, every icon is disabled.
    /// </summary>
    public static void UpdateSameHeroStatus(List<HeroData> partyHeroes, InventoryControllerHero controller, int maxCount)
    {
        if (partyHeroes == null) return;
        if (controller.IconDataList == null) return;

        // This removes nulls from the caller's own list, not from a copy.
        partyHeroes.RemoveAll(x => x == null);

        for (int i = 0; i < controller.IconDataList.Length; i++)
        {
            InventoryIconContext<HeroData> iconContext = controller.IconDataList[i];

            if (iconContext == null) continue;

            // Substring(0, 2) requires every UniqueName, including those of the party heroes, to
            // be at least two characters long.
            string heroNumber = iconContext.TargetData.HeroSpec.UniqueName.Substring(0, 2);

            if (partyHeroes.Exists(x => x.HeroSpec.UniqueName.Substring(0, 2) == heroNumber))
            {
                iconContext.IsButtonColorActive = false;
            }
            else
            {
                if (partyHeroes.Count < maxCount)
                {
                    iconContext.IsButtonColorActive = true;
                }
                else
                {
                    iconContext.IsButtonColorActive = false;
                }
            }
        }
    }
    # endregion
}

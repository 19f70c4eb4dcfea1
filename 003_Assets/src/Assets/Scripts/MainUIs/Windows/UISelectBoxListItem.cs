/*
 * Keeps one currency and its price for a select window, shows the price with group separators, and
 * starts unselected.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// One choice of a cost select window: a currency, its price and a mark when chosen.
public class UISelectBoxListItem : MonoBehaviour
{
    public UISprite CostIcon;
    public UILabel PriceLabel;
    public GameObject SelectedIcon;

    public CostType CostType { get; private set; }
    public int Price { get; private set; }

    public void Init(CostType costType, int price)
    {
        CostType = costType;
        Price = price;

        CostIcon.spriteName = CostIconSpriteName(costType);
        // For example, 12500 shows as "12,500" with the current culture's separator, and 0 shows
        // as "0".
        PriceLabel.text = price.ToString("#,##0");
        SelectedIcon.SetActive(false);
    }

    private static string CostIconSpriteName(CostType costType)
    {
        switch (costType)
        {
            case CostType.Gem:
                return ClientConstants.UI_SpriteName_GemIcon;
            case CostType.FriendshipPoint:
                return ClientConstants.UI_SpriteName_FriendshipPoint;
        }

        // Every other cost type, coin included, gets the coin icon.
        return ClientConstants.UI_SpriteName_CoinIcon;
    }
}

/*
 * Fills one reward row in the mail box result popup. Init sets the message label, picks the icon
 * sprite for the currency type and writes the amount with thousands separators.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UIMailBoxGoods : MonoBehaviour
{
    public UISprite CostIcon;
    public UILabel MessageLabel;
    public UILabel RewardValueLabel;

    public void Init(CostType type, int value)
    {
        MessageLabel.text = ConstString.UI_SellItem_Result;
        InitializeIcon(type);
        // The "#,##0" format groups thousands and prints 0 for zero, so 1234567 shows as
        // 1,234,567, using the current culture's separator.
        RewardValueLabel.text = value.ToString("#,##0");
    }

    private void InitializeIcon(CostType type)
    {
        // A type with no case here leaves the sprite as it was before the call.
        switch (type)
        {
            case CostType.Money:
                {
                    CostIcon.spriteName = "coinicon";
                    break;
                }
            case CostType.Gem:
                {
                    CostIcon.spriteName = "jewelicon";
                    break;
                }
            case CostType.Stamina:
                {
                    CostIcon.spriteName = "staminaicon";
                    break;
                }
            case CostType.Mileage:
                {
                    CostIcon.spriteName = "mileageicon";
                    break;
                }
            case CostType.FriendshipPoint:
                {
                    CostIcon.spriteName = "ui_img_icon_heart";
                    break;
                }
        }
    }
}

// The sprites of the UI's buttons by state.
public static class ButtonSpriteProcedure
{
    /// <summary>
    /// The OK sprite and the yellow divide sprite are the same activated sprite from
    /// ClientConstants.
    /// </summary>
    public const string OkButtonSpriteName = ClientConstants.ActivatedButtonSpriteName;
    /// <summary>
    /// A disabled OK button gets this gray sprite, not the deactivated one that the gray divide
    /// button uses.
    /// </summary>
    public const string DisabledButtonSpriteName = "ui_img_button_gray";

    /// <summary>
    /// The divide button's colours all come from ClientConstants, so they change with those
    /// constants.
    /// </summary>
    public const string DivideButtonYellowSpriteName = ClientConstants.ActivatedButtonSpriteName;
    public const string DivideButtonRedSpriteName = ClientConstants.ActivatedButtonSpriteName_Red;
    public const string DivideButtonGraySpriteName = ClientConstants.DeactivatedButtonSpriteName;

    /// <summary>
    /// Small buttons come in red, green and gray.
    /// </summary>
    public const string SmallButtonRedSpriteName = "ui_img_button_small_r";
    public const string SmallButtonGreenSpriteName = "ui_img_button_small_g";
    public const string SmallButtonGraySpriteName = "ui_img_button_small_gray";

    /// <summary>
    /// The top-bar buy button and the subtraction button each pair a normal sprite with an "_off"
    /// one for their disabled state.
    /// </summary>
    public const string TopbarBuyButtonSpriteName = "ui_img_button_topbar_buy";
    public const string TopbarBuyButtonDisableSpriteName = "ui_img_button_topbar_buy_off";

    public const string SubtractionButtonSpriteName = "ui_img_button_subtraction";
    public const string SubtractionButtonDisableSpriteName = "ui_img_button_subtraction_off";

    /// <summary>
    /// Every setter below goes through SetSprite with one of the names above.
    /// </summary>
    public static void SetOkButtonSprite(UISprite sprite)
    {
        SetSprite(sprite, OkButtonSpriteName);
    }

    public static void SetDisabledButtonSprite(UISprite sprite)
    {
        SetSprite(sprite, DisabledButtonSpriteName);
    }

    public static void SetDivideButtonYellow(UISprite sprite)
    {
        SetSprite(sprite, DivideButtonYellowSpriteName);
    }

    public static void SetDivideButtonRed(UISprite sprite)
    {
        SetSprite(sprite, DivideButtonRedSpriteName);
    }

    public static void SetDivideButtonGray(UISprite sprite)
    {
        SetSprite(sprite, DivideButtonGraySpriteName);
    }

    public static void SetSmallButtonRed(UISprite sprite)
    {
        SetSprite(sprite, SmallButtonRedSpriteName);
    }

    public static void SetSmallButtonGreen(UISprite sprite)
    {
        SetSprite(sprite, SmallButtonGreenSpriteName);
    }

    public static void SetSmallButtonGray(UISprite sprite)
    {
        SetSprite(sprite, SmallButtonGraySpriteName);
    }

    public static void SetTopbarBuyButtonSprite(UISprite sprite)
    {
        SetSprite(sprite, TopbarBuyButtonSpriteName);
    }

    public static void SetTopbarBuyButtonDisableSprite(UISprite sprite)
    {
        SetSprite(sprite, TopbarBuyButtonDisableSpriteName);
    }

    public static void SetSubtractionButtonSprite(UISprite sprite)
    {
        SetSprite(sprite, SubtractionButtonSpriteName);
    }

    public static void SetSubtractionButtonDisableSprite(UISprite sprite)
    {
        SetSprite(sprite, SubtractionButtonDisableSpriteName);
    }

    private static void SetSprite(UISprite sprite, string spriteName)
    {
        // A null sprite is ignored, so callers may pass a missing widget without a check.
        if (sprite == null)
        {
            return;
        }

        sprite.spriteName = spriteName;
    }
}

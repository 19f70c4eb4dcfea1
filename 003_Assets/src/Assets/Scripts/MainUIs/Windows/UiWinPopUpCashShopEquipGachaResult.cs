/*
 * Result popup for an equipment gacha that reveals each drawn item by flipping its icon and offers
 * to buy the same product again. Init hides all icons, raises a click shield, and runs either one
 * flip for a single item or a chained sequence for several. Icons with rarity value 4 or above
 * keep re-flipping until every icon has flipped once, then get one slow final flip showing the
 * item. The shield clears when animationDoneCount reaches the item count.
 */
using System.Linq;
using UnityEngine;
using Inn.Network.API.Definitions.Spec;

public class UiWinPopUpCashShopEquipGachaResult : UiWindow
{
    public UISprite OnceResultIcon;
    public UISprite[] MultipleResultIcon;

    public UILabel ConfirmButtonText;
    public UILabel AgainButtonText;
    public UILabel TitleLabel;
    public UISprite IconClickShield;

    private CashShopSpec productSpec = null;

    public static UiWinPopUpCashShopEquipGachaResult Create (ItemInstance[] newEquipData, CashShopSpec productSpec)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/CashShop/WinPopUpCashShopEquipGachaResult") as UiWinPopUpCashShopEquipGachaResult;
        window.productSpec = productSpec;
        window.Init(newEquipData);
        window.Show();
        return window;
    }

    private void Init(ItemInstance[] newEquipData)
    {
        TitleLabel.text = ConstString.UI_Gacha_NewEquipments;
        IconClickShield.alpha = 1f / 255f;
        animationDoneCount = 0;
        for (int i = 0; i < MultipleResultIcon.Length; i++)
        {
            MultipleResultIcon[i].alpha = 0.0f;
        }

        ConfirmButtonText.text = ConstString.Confirm;
        AgainButtonText.text = ConstString.UI_Gacha_OneMoreHireTextModified;

        if (newEquipData.Length <= 1)
        {
            // A single item with rarity value 4 or above starts from a different back sprite. Its
            // icon is created at the flip midpoint, and the grade effect is added when the flip
            // ends.
            if ((int)newEquipData[0].ItemRarity >= 4)
            {
                OnceResultIcon.spriteName = "ui_icon_bg_back_01";
            }
            var helper = OnceResultIcon.gameObject.AddComponent<YawFlipTweenHelper>();
            helper.FlipUpdateFrom(0.2f,0.0f,(transformCache) => { CreateEquipIcon(OnceResultIcon.gameObject, newEquipData[0]); }, (transformCache) => { TrySetGradeEffect(newEquipData[0], OnceResultIcon.gameObject);     IconClickShield.alpha = 0.0f; });
        }
        else
        {
            OnceResultIcon.alpha = 0.0f;
            MultipleGachaAnimation(0, newEquipData, true);
        }
    }

    /// <summary>
    /// Flips icon i. A first pass passes runNextSequence as true, so its finish starts icon i + 1.
    /// Re-flips of rare icons pass false so they never restart the chain. Once every icon has
    /// flipped once, a rare icon's final flip runs at 0.8 seconds instead of 0.2.
    /// </summary>
    void MultipleGachaAnimation(int i, ItemInstance[] newEquipData, bool runNextSequence)
    {
        var helper = MultipleResultIcon[i].gameObject.AddComponent<YawFlipTweenHelper>();
        bool endAnimation = allIconDisplayed; // Helper에서 변수로 맏아두지 않으면 델리게이트 실행시점에 비동기적으로 조건이 바뀔위험이 있음.
        float FlipTime = 0.2f;
        if (endAnimation)
        {
            FlipTime = 0.8f;
        }
        if ((int)newEquipData[i].ItemRarity >= 4)
        {
            MultipleResultIcon[i].spriteName = "ui_icon_bg_back_01";
        }
        MultipleResultIcon[i].alpha = 1f;

        helper.FlipUpdateFrom(FlipTime, 0.0f,
            (transformCache) =>
            {
                // Common icons show their item on their first flip, while rare icons show it only
                // on their final flip.
                if (endAnimation || (int)newEquipData[i].ItemRarity < 4)
                {
                    CreateEquipIcon(MultipleResultIcon[i].gameObject, newEquipData[i]);
                }
            },
            (transformCache) =>
            {
                if (endAnimation)
                {
                    TrySetGradeEffect(newEquipData[i], MultipleResultIcon[i].gameObject);
                    // Each icon adds to the count exactly once: common icons on their first flip,
                    // rare icons on their final flip. For example, 10 items with 3 rare reach 7
                    // after the first pass and 10 after the three final flips, which clears the
                    // shield.
                    animationDoneCount++;
                    if (animationDoneCount == newEquipData.Length)
                    {
                        IconClickShield.alpha = 0.0f;
                    }
                }
                if ((int)newEquipData[i].ItemRarity < 4)
                {
                    animationDoneCount++;
                    if (animationDoneCount == newEquipData.Length)
                    {
                        IconClickShield.alpha = 0.0f;
                    }
                }


                // A rare icon without its final flip is flipped again. This runs before
                // allIconDisplayed is set below, so even the last rare icon makes one more fast
                // flip before the slow one.
                if ((int)newEquipData[i].ItemRarity >= 4 && !endAnimation)
                {
                    MultipleGachaAnimation(i, newEquipData, false);
                }

                if (i + 1 < newEquipData.Length)
                {
                    if (runNextSequence)
                    {
                        MultipleGachaAnimation(++i, newEquipData, true);
                    }
                }
                else
                {
                    // Set when the last icon finishes a flip; later re-flips of rare icons capture
                    // it as endAnimation.
                    allIconDisplayed = true;
                }
            }
        );
    }

    void CreateEquipIcon(GameObject gameObject, ItemInstance equipData)
    {
        var IconHandler = StandardIconHandler.CreateIconObjectUnder(gameObject);
        IconHandler.SetIconType(HandlerType.Equipment);
        IconHandler.UpdateFrom(equipData, false);
    }

    void TrySetGradeEffect(ItemInstance data, GameObject parent)
    {
        if (data.ItemRarity == Inn.Network.API.Definitions.Types.Rarity.Legendary)
            EffectProcedure.CreateHeroGachaGrade5Effect(parent.transform.position, parent);
        else if (data.ItemRarity == Inn.Network.API.Definitions.Types.Rarity.Unique)
            EffectProcedure.CreateHeroGachaGrade6Effect(parent.transform.position, parent);
    }

    private int animationDoneCount = 0;

    private bool allIconDisplayed = false;

    public void OnClickAgain()
    {
        OnButtonClicked_Base_Close();
        // Closes this popup and starts buying the stored product spec again.
        UICashShopItem.ConfirmBuying(productSpec);
    }

    public void OnConfirmButtonClicked()
    {
        OnButtonClicked_Base_Close(); ;
    }
}

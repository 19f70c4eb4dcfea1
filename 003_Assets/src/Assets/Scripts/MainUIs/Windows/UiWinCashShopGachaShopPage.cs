/*
 * Gacha tab of the cash shop, showing Dia-type products in either a plain layout or an event
 * layout. Refresh checks whether the honor hero gacha event is active and toggles the two areas.
 * It then fills the matching list and sets or clears the event title, description, background
 * texture and remaining-time text. Awake runs Refresh once, and the shop window runs it again each
 * time this tab is selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;

public class UiWinCashShopGachaShopPage : MonoBehaviour
{
    public GameObject NonEventArea;
    public AdvenceListContent ProductList = null;

    public GameObject EventArea;
    public AdvenceListContent ProductListWithEvent = null;
    public UITexture EventBackgroundTexture;
    public UILabel EventTitleLabel;
    public UILabel EventDescLabel;
    public UILabel EventRemainTimeLabel;
    void Awake()
    {
        Refresh();
    }

    void CreateProductList(AdvenceListContent list)
    {
        var allProductSpecs = GameInstance.Instance.CashShopSpecManager.GetProductList(Inn.Network.API.Definitions.Spec.CashShopType.Dia);
        // Only specs with SortNumber above zero are listed; the rest are dropped before sorting.
        var notSoldProductSpecs = allProductSpecs.FindAll(x => x.SortNumber > 0);

        List<UICashShopItem.Data> productDataList = new List<UICashShopItem.Data>();

        for (int i = 0; i < notSoldProductSpecs.Count; ++i)
        {
            var productData = new UICashShopItem.Data();
            productData.Spec = (notSoldProductSpecs[i]);
            productDataList.Add(productData);
        }

        // Sorts ascending by SortNumber. List.Sort is not stable, so products with equal numbers
        // may come out in any order.
        productDataList.Sort((a, b) =>
        {
            return a.Spec.SortNumber.CompareTo(b.Spec.SortNumber);
        });

        list.SetData(productDataList.Cast<object>().ToList());
    }

    public void Refresh()
    {
        if (CommonCalculator.IsEventActivated(GameInstance.Instance.PlayerData.AccountData.EventInfo, LimitedEventType.HonorHeroGacha))
        {
            NonEventArea.SetActive(false);
            EventArea.SetActive(true);
            CreateProductList(ProductListWithEvent);

            EventTitleLabel.text = ConstString.UI_HonorHeroGachaEvent_Title;
            EventDescLabel.text = ConstString.UI_HonorHeroGachaEvent_Description;
            // The texture is loaded by a coroutine started on the resource manager, so it can
            // appear after Refresh returns.
            GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(EventBackgroundTexture, "ui_img_shop_eventbox"));

            System.TimeSpan remainTimeSpan = GameInstance.Instance.PlayerData.AccountData.EventInfo.HonorHeroGachaEventInfo.GMTEndTime - TimeManager.Now();
            // Less than 60 seconds left, including an end time already past, is shown as one
            // minute, so the label never shows zero or a negative time.
            if (remainTimeSpan.Ticks < (System.TimeSpan.TicksPerSecond * 60L))
            {
                remainTimeSpan = new System.TimeSpan(0, 1, 0);
            }
            // More than a day left shows days and hours; for example, 1 d 5 h 20 min gives 1 and
            // 5. Otherwise it shows hours and minutes; for example, 3 h 45 min gives 3 and 45.
            if (remainTimeSpan.Ticks > System.TimeSpan.TicksPerDay)
            {
                EventRemainTimeLabel.text = string.Format(ConstString.UI_HeroGachaEvent_RemainTimeMsgFormat_Day, remainTimeSpan.Days, remainTimeSpan.Hours);
            }
            else
            {
                EventRemainTimeLabel.text = string.Format(ConstString.UI_HeroGachaEvent_RemainTimeMsgFormat_Hour, remainTimeSpan.Hours, remainTimeSpan.Minutes);
            }
        }
        else
        {
            NonEventArea.SetActive(true);
            EventArea.SetActive(false);
            CreateProductList(ProductList);
            EventTitleLabel.text = string.Empty;
            EventDescLabel.text = string.Empty;
            EventRemainTimeLabel.text = string.Empty;
        }

    }
}

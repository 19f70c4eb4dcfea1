/*
 * The honor shop window builds the product list from the hero and rune lists and runs a countdown
 * to the next refresh. Create returns null while the content is locked. Otherwise it pushes the
 * window, calls Init and then Show. Init refreshes at once if the refresh time has already passed;
 * otherwise it starts the countdown. A finished countdown or a confirmed refresh both call
 * RefreshProcedure. On the server callback, RefreshProcedure rebuilds the list and restarts the
 * timer.
 */
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;
using gartaVel.Engine.Time;
using System.Linq;
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.ResultData;
using Inn.Network.API.Definitions.ShopData;
using Inn.Network.API.Definitions.UserData;
using Inn.Network.API.Definitions.PacketInfo;
using Vanilla.Core;
using Vanilla.Core.Network.Response;
using System;
using UnityEngine;

public class UIWinHonorShop : UiWindow
{
    public UILabel Title;
    public UILabel RefreshRemainTimeLabel;
    public GameObject RefreshGemIcon;
    public UILabel RefreshButtonLabel;
    public AdvenceListContent ProductList;

    public static UIWinHonorShop Create()
    {
        if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.HonorShop, true))    // 콘텐츠 락 상태.
        {
            return null;
        }

        UIWinHonorShop window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HonorShop/WinHonorShop") as UIWinHonorShop;
        window.Init();
        window.Show();

        return window;
    }

    private void Awake()
    {
        // Both Awake and Refresh rebuild the product list from the current shop data.
        CreateProductList();
    }

    public override void Refresh()
    {
        base.Refresh();

        CreateProductList();
    }

    /// <summary>
    /// Builds the rows in a fixed order. Heroes come first, sorted by grade from high to low only
    /// once the tutorial is cleared. The grand slam rune follows if it exists, then the other runes
    /// sorted by rarity from high to low. For example, hero grades 3, 5, 4 become 5, 4, 3.
    /// </summary>
    void CreateProductList()
    {
        List<HeroSpec> honorHeroList = GameInstance.Instance.PlayerData.HonorShopDataManager.GetHonorHeroList();
        List<UIHonorShopItem.Data> total = new List<UIHonorShopItem.Data>();
        List<UIHonorShopItem.Data> heros = new List<UIHonorShopItem.Data>();
        List<UIHonorShopItem.Data> runes = new List<UIHonorShopItem.Data>();

        // 히어로.
        for (int i = 0; i < honorHeroList.Count; ++i)
        {
            UIHonorShopItem.Data data = new UIHonorShopItem.Data();
            data.HeroSpec = honorHeroList[i];
            heros.Add(data);
        }

        if (GameInstance.Instance.PlayerData.AccountData.IsHonorShopTutoCleared == true)
            heros.Sort((a, b) => { return b.HeroSpec.Grade.CompareTo(a.HeroSpec.Grade); });

        // 장비.
        var honorRuneList = GameInstance.Instance.PlayerData.HonorShopDataManager.GetHonorRuneList();
        for (int i = 0; i < honorRuneList.Count; ++i)
        {
            UIHonorShopItem.Data data = new UIHonorShopItem.Data();
            data.RuneSpec = honorRuneList[i];
            runes.Add(data);
        }
        runes.Sort((a, b) => { return b.RuneSpec.Rarity.CompareTo(a.RuneSpec.Rarity); });

        total.AddRange(heros);

        if (GameInstance.Instance.HonorArenaGrandSlamRuneShoppingManager.RuneSpec != null)
        {
            var ddd = new UIHonorShopItem.Data();
            ddd.RuneSpec = GameInstance.Instance.HonorArenaGrandSlamRuneShoppingManager.RuneSpec;
            
            total.Add(ddd);
        }

        total.AddRange(runes);

        ProductList.SetData(total.Cast<object>().ToList());
    }

    void Init()
    {
        Title.text = ConstString.UI_HonorShop_InfoLayerTitle;

        var nextRefreshTime = GameInstance.Instance.PlayerData.HonorShopDataManager.NextRefreshTime;
        if (nextRefreshTime <= TimeManager.Now())
        {
            RefreshProcedure();
        }
        else
        {
            StartCoroutine(Timer(nextRefreshTime));
        }
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(Title.text, "Shop_Honor");
    }

    public void OnRefreshButtonClicked()
    {
        // 대기 중이면
        if (GameInstance.Instance.PlayerData.HonorShopDataManager.NextRefreshTime > UTCDateTime.Now)
        {
            UiWinSimpleConfirmUseGem.Create(60, ConstString.UI_RefreshHonorHeroMsg, () =>
            {
                RefreshProcedure();
            }, null);
        }
        else
        {
            UiWinSimpleConfirm.CreateB1(ConstString.UI_RefreshHonorHeroMsg, () => 
            {
                RefreshProcedure();
            });
        }
    }

    private void RefreshProcedure()
    {
        GameInstance.Instance.PlayerData.HonorShopDataManager.RefreshHonorShopList(
            () => 
            {
                CreateProductList();
                // Stopping every coroutine ends any countdown that is still running, so only the
                // newly started Timer updates the label.
                StopAllCoroutines();
                StartCoroutine(Timer(GameInstance.Instance.PlayerData.HonorShopDataManager.NextRefreshTime));
            });
    }

    /// <summary>
    /// Updates the label once per second and stops when less than one second remains, then triggers
    /// the refresh itself.
    /// </summary>
    System.Collections.IEnumerator Timer(UTCDateTime updateTime)
    {
        var now = TimeManager.Now();
        RefreshButtonLabel.text = ConstString.UI_Refresh;
        RefreshButtonLabel.transform.localPosition = new Vector3(10f, 0.0f, 0f);
        RefreshGemIcon.SetActive(true);

        TimeSpan remainingTime = TimeSpan.Zero;
        while (true)
        {
            now = TimeManager.Now();
            remainingTime = updateTime - now;
            if (remainingTime.Ticks < TimeSpan.TicksPerSecond)
            {
                break;
            }

            // One minute is added before display so that the minutes round up. For example, 1h 29m
            // 30s becomes 1h 30m 30s and shows as 1 and 30. Likewise, 40s shows as 0 and 1.
            remainingTime = remainingTime.Add(TimeSpan.FromMinutes(1.0));

            // Hours come from (int)TotalHours, so they are not wrapped at 24. For example, 26h 5m
            // shows 26 hours.
            RefreshRemainTimeLabel.text = string.Format(ConstString.UI_MercenaryRefreshTimeLabel, (int)remainingTime.TotalHours, remainingTime.Minutes);

            yield return new WaitForSeconds(1);
        }

        // 리프레싱.
        RefreshProcedure();
    }
}

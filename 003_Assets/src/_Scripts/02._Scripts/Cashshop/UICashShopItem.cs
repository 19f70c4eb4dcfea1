/*
 * Renders one cash shop product entry from a CashShopSpec and starts its purchase flows.
 * OnSetItemData stores the wrapped spec in ConnectedData, and Update then calls UpdateFrom every
 * frame while it is set, so countdowns, first-purchase state and package availability are
 * recomputed continuously. UpdateFrom first resets labels and areas to defaults and then lets the
 * price type and shop type branches override them. The order of its layout calls decides where the
 * cost area and purchase button end up. The static purchase methods need no instance: they confirm
 * with the player, check inventory, free-purchase state and affordability, send a BuyProduct
 * request, and apply the response to currencies, chat notices and result popups.
 */
using Assets._02.Scripts.CashShops;
using Inn.Base.Common;
using Inn.Client.Network.RawClients;
using Inn.Client.Network.Services;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Server.Definitions.PacketInfo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class UICashShopItem : BaseListItem
{
    public UILabel ItemNameLabel;
    public UILabel BonusLabel;
    public UILabel DescLabel;
    public UISprite BackgroundSprite;
    public UITexture ItemBackgroundTexture;
    public UITexture SecondItemBackgroundTexture;
    public UISprite CostSprite;
    public UILabel CostLabel;
    public UILabel PurchaseButtonLabel;

    public UILabel DailyRemainTimeLabel;
    public UILabel DailyGemLabel;

    public GameObject StarArea;
    public UILabel MinStarLabel;
    public UILabel MaxStarLabel;
    public UILabel StarDescLabel;

    public GameObject ProductDescArea;
    public GameObject PackageDescArea;

    // 패키지 잡동사니
    public UISprite PackageMoneyIcon;
    public UILabel PackageMoneyLabel;
    public UILabel PackageEquipLabel;
    public UILabel PackageHeroLabel;
    /// <summary>
    /// Read at index 2 by UpdateFrom, which shows or hides that entry depending on whether
    /// PackageHeroLabel has text, so the list needs at least three entries.
    /// </summary>
    public List<GameObject> PackageDescriptionList;
    public GameObject PurchaseArea;

    public GameObject CostArea;
    public GameObject PurchaseButton;

    public GameObject DiscountArea;
    public UILabel BeforeDiscountPriceLabel;
    public UILabel DiscountPercentageLabel;

    public GameObject LimitedArea;
    public UILabel LimitedLabel;

    /// <summary>
    /// Shown over the item, with PurchaseArea hidden, when a package cannot currently be bought;
    /// UpdateFrom turns it off again at the start of every refresh.
    /// </summary>
    public GameObject Fader;

    // 재구매 정보
    public UILabel PackageRepurchaseLabel;

    // 메인퀘스트 노티스 아이콘
    public GameObject MainQuestNotiIcon;

    // 그로스패키지 상세정보 버튼.
    public GameObject GrowthPackageDetailedInfoButtonObejct;
    public UITexture EventTexture;

    /// <summary>
    /// Set by OnSetItemData; while it and its Spec are non-null, Update redraws the entry from it
    /// every frame, and PurchaseButtonClicked buys its spec.
    /// </summary>
    public Data ConnectedData;

    /// <summary>
    /// Position of the main icon when it is shown alone; SetSecondTexture moves the main icon to x
    /// -50 for the two-icon layout.
    /// </summary>
    private Vector3 firstTextureLocation = new Vector3(-25f, 0f, 0f);  

    private static CallbackDelegate<BoughtCashShopProductInfo> bmw;

    /// <summary>
    /// Expects obj to be a Data instance; any other type, or null, leaves ConnectedData null, logs
    /// an error and skips the refresh, which also keeps Update from refreshing.
    /// </summary>
    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as Data;
        if(ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UICashShopItem.Data");
            return;
        }

        UpdateFrom(ConnectedData.Spec);
    }

    /// <summary>
    /// Rebuilds the whole entry each frame, which is how the free-purchase countdown, the daily
    /// remaining days and the first-purchase state follow the clock and player data.
    /// </summary>
    private void Update()
    {
        if(ConnectedData != null)
        {
            if (ConnectedData.Spec != null)
            {
                UpdateFrom(ConnectedData.Spec);
            }
        }
    }

    /// <summary>
    /// Loads the product icon and then the event texture, and only after both loads sizes the icon
    /// to its native pixels, scales it to 75 percent and places it at the single-icon position,
    /// since MakePixelPerfect depends on the loaded texture.
    /// </summary>
    private IEnumerator SetTexture(CashShopSpec spec)
    {
        yield return StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(ItemBackgroundTexture, spec.IconName));
        yield return StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(EventTexture, "ui_img_shop_event"));
        
        ItemBackgroundTexture.MakePixelPerfect();
        ItemBackgroundTexture.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        ItemBackgroundTexture.transform.localPosition = firstTextureLocation;
    }

    /// <summary>
    /// Loads the same spec icon into the second texture for the one-plus-one layout, scales it to
    /// 60 percent and spreads the two icons apart: the main icon moves to x -50 and the second goes
    /// to (25, 25).
    /// </summary>
    private IEnumerator SetSecondTexture(CashShopSpec spec)
    {
        yield return StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(SecondItemBackgroundTexture, spec.IconName));

        SecondItemBackgroundTexture.MakePixelPerfect();
        SecondItemBackgroundTexture.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        ItemBackgroundTexture.transform.localPosition = new Vector3(-50f, 0f, 0f);
        SecondItemBackgroundTexture.transform.localPosition = new Vector3(25f, 25f, 0f);
    }

    /// <summary>
    /// Places the cost area at y 5 and the button at y -45; DeactivateDiscountArea restores y 30
    /// and y -30. Whichever layout method runs last in UpdateFrom decides the final positions.
    /// </summary>
    private void ActivateDiscountArea()
    {
        DiscountArea.SetActive(true);
        CostArea.transform.localPosition = new Vector3(0f, 5f, 0f);
        PurchaseButton.transform.localPosition = new Vector3(10f, -45f, 0);
    }

    private void DeactivateDiscountArea()
    {
        DiscountArea.SetActive(false);
        CostArea.transform.localPosition = new Vector3(0f, 30f, 0f);
        PurchaseButton.transform.localPosition = new Vector3(10f, -30f, 0);
    }

    /// <summary>
    /// Switches to the first-purchase double layout: box background, visible second icon, discount
    /// area hidden but its lowered positions kept, plus the limited banner. It reads ConnectedData,
    /// so it must run only after OnSetItemData has set it.
    /// </summary>
    private void ActivateOnePlusOne()
    {
        BackgroundSprite.spriteName = "ui_img_shop_box1";
        SecondItemBackgroundTexture.alpha = 1f;

        StartCoroutine(SetSecondTexture(ConnectedData.Spec));

        DiscountArea.SetActive(false);
        CostArea.transform.localPosition = new Vector3(0f, 5f, 0f);
        PurchaseButton.transform.localPosition = new Vector3(10f, -45f, 0);
        ActivateLimitedArea();
    }

    /// <summary>
    /// Restores the single-box background and hides the second icon by alpha only; the loaded
    /// texture stays assigned.
    /// </summary>
    private void DeactivateOnePlusOne()
    {
        BackgroundSprite.spriteName = "ui_img_shop_box2";
        SecondItemBackgroundTexture.alpha = 0f;
    }

    /// <summary>
    /// Reuses the lowered cost and button positions of the discount layout and reveals EventTexture
    /// by alpha; SetTexture loads the texture itself.
    /// </summary>
    private void ActivateEventTexture()
    {
        CostArea.transform.localPosition = new Vector3(0f, 5f, 0f);
        PurchaseButton.transform.localPosition = new Vector3(10f, -45f, 0);

        EventTexture.alpha = 1f;
    }

    private void DeactivateEventTexture()
    {
        CostArea.transform.localPosition = new Vector3(0f, 30f, 0f);
        PurchaseButton.transform.localPosition = new Vector3(10f, -30f, 0);

        EventTexture.alpha = 0f;
    }

    /// <summary>
    /// The banner text is always the first-purchase gem string, because ActivateOnePlusOne is the
    /// only caller.
    /// </summary>
    private void ActivateLimitedArea()
    {
        LimitedArea.SetActive(true);
        LimitedLabel.text = ConstString.UI_CashShop_GemFirstPurchase;
    }

    private void DeactivateLimitedArea()
    {
        LimitedArea.SetActive(false);
    }

    /// <summary>
    /// Fills the price labels and toggles the discount layout. Price types other than ITEM use
    /// spec.Price, and product may then be null. ITEM prices come from the store product's
    /// localized metadata. The undiscounted price is price / (1 - DiscountPercentage), so
    /// DiscountPercentage is expected in [0, 1): 900 at 0.1 shows 1,000.
    /// </summary>
    private void SetDiscountArea(Product product, bool x2Event)
    {
        CashShopSpec spec = ConnectedData.Spec;
        if (spec.PriceType != CostType.ITEM)
        {
            CostLabel.text = $"{spec.Price:n0}";
            int beforeDiscountPriceInt = Convert.ToInt32(spec.Price / (1f - spec.DiscountPercentage));
            BeforeDiscountPriceLabel.text = $"{beforeDiscountPriceInt:n0}";
        }
        else
        {
            string priceString = product.metadata.localizedPriceString;
            decimal priceNumber = product.metadata.localizedPrice;
            float beforeDiscountPrice = (float)priceNumber / (1f - spec.DiscountPercentage);

            CostLabel.text = priceString;

            // For a first gem purchase the original price is shown doubled: a localized price of
            // 4.99 at a 0.5 discount becomes 9.98 and then 19.96.
            if(x2Event == true)
            {
                beforeDiscountPrice *= 2f;
            }

            // Whole-number store prices print the original without decimals and others with two:
            // 1200 at 0.2 gives 1,500, while 4.99 at 0.5 gives 9.98 after the currency symbol.
            if (priceNumber == (int)priceNumber)
            {
                BeforeDiscountPriceLabel.text = $"{CurrencyCodeMapper.GetSymbol(product.metadata.isoCurrencyCode)}{beforeDiscountPrice:n0}";
            }
            else
            {
                BeforeDiscountPriceLabel.text = $"{CurrencyCodeMapper.GetSymbol(product.metadata.isoCurrencyCode)}{beforeDiscountPrice:#,##0.00}";
            }
            
        }

        // Adding 0.5 before truncating rounds to the nearest whole percent: 0.25 gives 25 and
        // 0.336 gives 34.
        double disCountPercentage = Math.Truncate(spec.DiscountPercentage * 100f + 0.5);
        DiscountPercentageLabel.text = $"{disCountPercentage}%\nSALE";


        // The labels are filled even at zero discount; only the area's visibility and layout
        // depend on DiscountPercentage > 0.
        if(spec.DiscountPercentage > 0)
        {
            ActivateDiscountArea();
        }
        else
        {
            DeactivateDiscountArea();
        }        
    }

    /// <summary>
    /// Builds the entry from spec in fixed stages: reset, icon, price and discount, free-purchase
    /// text, shop-type labels, then the package description row, quest icon and growth button.
    /// Later stages overwrite earlier ones, so DescLabel, CostLabel and the layout positions keep
    /// whatever was set last.
    /// </summary>
    private void UpdateFrom(CashShopSpec spec)
    {
        // Resets the entry so nothing from a previously shown spec carries over; package
        // availability may turn the fader back on further down.
        Fader.SetActive(false);
        PurchaseArea.SetActive(true);

        LangSpecManager langManager = GameInstance.Instance.CashShopLang;

        // The localized name is a format string filled with TotalSupplyAmount; first GEM purchases
        // replace it with the key suffixed "X2".
        ItemNameLabel.text = string.Format(langManager.FindByName(spec.UiNameID), spec.TotalSupplyAmount);

        DailyGemLabel.text = string.Empty;
        DailyRemainTimeLabel.text = string.Empty;
        BonusLabel.text = string.Empty;
        DescLabel.text = string.Empty;
        PackageRepurchaseLabel.text = string.Empty;

        StarArea.SetActive(false);

        ProductDescArea.SetActive(true);
        PackageDescArea.SetActive(false);
        PurchaseButton.SetActive(true);

        // Default layout: discount on, limited banner, second icon and event texture off.
        // SetDiscountArea and the shop-type branches then switch these as needed.
        DeactivateLimitedArea();
        ActivateDiscountArea();
        DeactivateOnePlusOne();
        DeactivateEventTexture();

        // An empty IconName clears the icon instead of starting a load.
        if (string.IsNullOrEmpty(spec.IconName) == false)
        {
            StartCoroutine(SetTexture(spec));
        }
        else
        {
            ItemBackgroundTexture.mainTexture = null;
        }

        // Price types not listed keep the sprite that was already set.
        switch (spec.PriceType)
        {
            case CostType.ITEM:
                CostSprite.spriteName = "cashicon";
                break;
            case CostType.JEWEL:
                CostSprite.spriteName = "jewelicon";
                break;
            case CostType.GOLD:
                CostSprite.spriteName = "coinicon";
                break;
            case CostType.MILEAGE:
                CostSprite.spriteName = "mileageicon";
                break;
        }

        // Real-money products (ITEM) need the store product for localized prices. If the store
        // does not know PurchaseProductID, the cost reads "Not registered" and SetDiscountArea is
        // skipped, so the default discount layout stays on.
        if (spec.PriceType == CostType.ITEM)
        {
            Product product = GameInstance.Instance.GlobalObjects.Purchaser.FindProductById(spec.PurchaseProductID);
            if (product == null)
            {
                CostLabel.text = "Not registered";
            }
            else
            {
                // First purchases of GEM products pass true so the doubled original price is
                // shown.
                if (spec.ShopType == CashShopType.GEM && GameInstance.Instance.PlayerData.CashShopDataManager.IsFirstPurchase(spec.UniqueIndex) == true)
                {
                    SetDiscountArea(product, true);
                }
                else
                {
                    SetDiscountArea(product, false);
                }                
            }
        }
        else
        {
            SetDiscountArea(null, false);
        }

        // Free-purchase products override the cost and description. When a free purchase is
        // available they show the free texts; otherwise they show a countdown to NextPurchaseTime,
        // which requires a history entry for this spec's UniqueIndex.
        if (spec.FreePurchaseIntervalHour > 0)
        {
            if (CashShopHelper.CheckCanFreePurchase(spec) == true)
            {
                if(spec.ShopType == CashShopType.STONE)
                {
                    DescLabel.text = ConstString.UI_FreeSummonNow;
                    CostLabel.text = ConstString.UI_FreePurchaseDefault;
                }
                else
                {
                    DescLabel.text = ConstString.UI_FreeSummonNow;
                    CostLabel.text = ConstString.UI_FreePurchaseDefault;
                }
            }
            else
            {
                FreePurchaseHistoryInfo info = GameInstance.Instance.PlayerData.AccountData.FreePurchaseHistory[spec.UniqueIndex];
                // One second is added before subtracting, and hours use floored TotalHours, so
                // they can exceed 23: a raw 25 h 3 min 3.5 s becomes 25 h 3 min 4.5 s and prints
                // 25, 3 and 4.
                var remainingTime = info.NextPurchaseTime.AddSeconds(1) - TimeManager.Now();
                DescLabel.text = string.Format(ConstString.UI_CashShop_RemainingFreePurchaseTimeFormat,
                    Math.Floor(remainingTime.TotalHours), remainingTime.Minutes, remainingTime.Seconds);
            }
        }

        PurchaseButtonLabel.text = ConstString.UI_CashshopPurchaseButton;

        // Daily gem products clear DescLabel and BonusLabel, including any free-purchase text set
        // above, and show a three-line summary instead.
        if (spec.ShopType == CashShopType.DAILYGEM)
        {
            DescLabel.text = string.Empty;
            BonusLabel.text = string.Empty;

            long remainingDayTickTime = 0;
            DailyReceiptProductServiceInfo serviceInfo = GameInstance.Instance.PlayerData.AccountData.DailyReceiptProductServiceManager.FindServiceInfo(spec.UniqueIndex);

            string text0 = string.Format(langManager.FindByName(spec.UiNameSubTextID), spec.NumberOfSupply, spec.AmountPerSupply);
            string text1 = string.Format(langManager.FindByName("DailyGem_Desc_Once"), spec.BonusPerSupply);
            // The total is NumberOfSupply * AmountPerSupply + BonusPerSupply: 30 deliveries of 100
            // plus a 500 bonus gives 3500.
            string text2 = string.Format(langManager.FindByName("GemTotal"), spec.NumberOfSupply * spec.AmountPerSupply + spec.BonusPerSupply);
            DailyGemLabel.text = string.Format("{0}\n{1}\n{2}", text0, text1 , text2);

            // Without service info the remaining time stays 0, which counts as not subscribed.
            if (serviceInfo != null)
            {
                remainingDayTickTime = (serviceInfo.ServiceEndTime - TimeManager.Now()).Ticks;    
            }

            // Remaining days are TotalDays + 1, truncated, so 2.3 days shows 3 and exactly 2 days
            // also shows 3. While any time remains, the purchase button is hidden.
            if (remainingDayTickTime > 0)
            {
                DailyRemainTimeLabel.text = string.Format(ConstString.UI_CashShop_DailyProductRemainingDayFormat, (int)(new TimeSpan(remainingDayTickTime).TotalDays + 1));
                PurchaseButton.SetActive(false);
            }
            else
            {
                DailyRemainTimeLabel.text = string.Empty;
            }
        }
        else if (spec.ShopType == CashShopType.GEM || spec.ShopType == CashShopType.GOLD)
        {
            // GEM and GOLD show a bonus description only when BonusPerSupply is non-zero; the
            // sub-text key is a format string that takes that bonus.
            if(spec.BonusPerSupply == 0)
            {
                DescLabel.text = string.Empty;
            }
            else
            {
                DescLabel.text = string.Format(langManager.FindByName(spec.UiNameSubTextID), spec.BonusPerSupply);
            }
      
            if(spec.ShopType == CashShopType.GEM)
            {
                BonusLabel.text = string.Format(langManager.FindByName("GemAmount"), spec.AmountPerSupply);

                // On a first gem purchase every label switches to its X2 language key, and the
                // one-plus-one layout replaces the discount layout that SetDiscountArea chose.
                if(GameInstance.Instance.PlayerData.CashShopDataManager.IsFirstPurchase(spec.UniqueIndex) == true)
                {
                    ActivateOnePlusOne();

                    ItemNameLabel.text = string.Format(langManager.FindByName(spec.UiNameID + "X2"), spec.TotalSupplyAmount);

                    if (spec.BonusPerSupply == 0)
                    {
                        DescLabel.text = string.Empty;
                    }
                    else
                    {
                        DescLabel.text = string.Format(langManager.FindByName("GemBonusX2"), spec.BonusPerSupply);
                    }

                    BonusLabel.text = string.Format(langManager.FindByName("GemAmountX2"), spec.AmountPerSupply);
                }
            }
            else
            {
                BonusLabel.text = string.Format(langManager.FindByName("GoldAmount"), spec.AmountPerSupply);
            }
        }
        else if (spec.ShopType == CashShopType.STONE)
        {
            // Summon products never show a discount. The star range defaults to 1 ~ 5, becomes 2 ~
            // 5 for multi equipment summons and 1 ~ 3 for single equipment summons.
            DeactivateDiscountArea();

            StarArea.SetActive(true);
            MinStarLabel.text = "1 ~";
            MaxStarLabel.text = "5";

            if (spec.ProductType == CashShopProductType.MULTI_SUMMON_EQUIP)
            {
                MinStarLabel.text = "2 ~";
            }

            if (spec.ProductType == CashShopProductType.SINGLE_SUMMON_EQUIP)
            {
                MaxStarLabel.text = "3";
            }

            if((spec.ProductType == CashShopProductType.SINGLE_SUMMON_STONE) ||
                (spec.ProductType == CashShopProductType.MULTI_SUMMON_STONE))
            {
                StarDescLabel.text = ConstString.UI_AcquirableHero;

                // Hero summons switch to the event layout while either listed limited event is
                // active; because this runs after DeactivateDiscountArea, the event positions win.
                EventInfo eventInfo = GameInstance.Instance.PlayerData.AccountData.EventInfo;
                if (CommonCalculator.IsEventActivated(eventInfo, LimitedEventType.GOLDSHOP2x) ||
                    CommonCalculator.IsEventActivated(eventInfo, LimitedEventType.SUMMON2x))
                {
                    ActivateEventTexture();
                }
            }
            else if ((spec.ProductType == CashShopProductType.SINGLE_SUMMON_EQUIP) ||
                     (spec.ProductType == CashShopProductType.MULTI_SUMMON_EQUIP))
            {
                StarDescLabel.text = ConstString.UI_AcquirableEquip;
            }

        }
        else if (spec.ShopType == CashShopType.PACKAGE)
        {
            // Packages swap the product description area for the package one. The looked-up
            // PackageProductSpec is dereferenced below, so PackageID must resolve to a package.
            ProductDescArea.SetActive(false);
            PackageDescArea.SetActive(true);
            PackageProductSpec package = GameInstance.Instance.CashShopSpecManager.GetPackageWithPackageId(spec.PackageID);

            // 그로스 패키지 관련으로 재구매 시간이 계산되던게 문제가 있었습니다.
            // 달마다 구매 초기화가 되던 패키지는 구매 하지 않은 상태에서 다음달 시간이 표시되는 문제.
            if (CommonCalculator.PackageProductEnable(spec.UniqueIndex, 
                GameInstance.Instance.PlayerData.AccountData.PackageProductPurchaseTime) == false)
            {
                // When PackageProductEnable reports the package unavailable, the fader covers it
                // and purchase is hidden. Only MONTHLY packages get a repurchase text; other
                // intervals keep the empty text from the reset.
                Fader.SetActive(true);
                PurchaseArea.SetActive(false);

                if (spec.PurchaseDuration == CashShopPackageInterval.MONTHLY)
                {
                    PackageRepurchaseLabel.text = ConstString.UI_PackageCanBePurchasedEveryMonth;
                }
            }
            else
            {
                Fader.SetActive(false);
                PurchaseArea.SetActive(true);
            }

            string line2 = GameInstance.Instance.CashShopLang.FindByName(package.Line2UiNameID);
            string line3 = GameInstance.Instance.CashShopLang.FindByName(package.Line3UiNameID);

            // Each package type fills the three reward rows its own way. Rarity values are cast to
            // int and increased by one before formatting, so a stored rarity of 0 prints as 1.
            // Unlisted package types leave the previous texts.
            if (package.PackageType == PackageType.HERO)
            {
                PackageMoneyIcon.spriteName = "jewelicon";
                PackageMoneyLabel.text =
                    string.Format(ConstString.UI_PackageGems,
                        package.ProductAmounts[PackageProductType.JEWEL]); // (UI 보상 목록) 0 젬

                PackageEquipLabel.text = // (UI 보상 목록) 1성  무기 아이템 박스
                    string.Format(line2, (int)package.ProductRarities[PackageProductType.WEAPON] + 1);
                PackageHeroLabel.text = // (UI 보상 목록) 영웅소환(5성 이상)
                    string.Format(line3, (int)package.ProductRarities[PackageProductType.HERO5] + 1);
            }
            else if (package.PackageType == PackageType.SUMMON)
            {
                PackageMoneyIcon.spriteName = "coinicon";
                PackageMoneyLabel.text = // (UI 보상 목록)  골드 3000
                    string.Format(ConstString.UI_PackageGolds,
                        package.ProductAmounts[PackageProductType.GOLD]);

                PackageEquipLabel.text = line2; // (UI 보상 목록) 전설소환석 800개

                ClassType heroClass = CommonCalculator.GetHeroClassFromStoneType(package.ProductType2);
                string heroClassTypeString = GameInstance.Instance.HeroClassTypeNameLang.FindByName(heroClass.ToString());
                PackageHeroLabel.text =
                    string.Format(line3, (int)package.ProductRarities[PackageProductType.HERO11] + 1, heroClassTypeString);
            }
            else if (package.PackageType == PackageType.Gem)
            {
                PackageMoneyIcon.spriteName = "jewelicon";
                PackageMoneyLabel.text =
                    string.Format(ConstString.UI_PackageGems,
                        package.ProductAmounts[PackageProductType.JEWEL]);

                PackageEquipLabel.text = line2;
                PackageHeroLabel.text = line3;
            }
            else if (package.PackageType == PackageType.AUTOBATTLE)
            {
                // AUTOBATTLE packages have no hero row; the label is emptied, which hides the
                // third description entry below.
                PackageMoneyIcon.spriteName = "coinicon";
                PackageMoneyLabel.text =
                    string.Format(ConstString.UI_PackageGolds, package.ProductAmounts[PackageProductType.GOLD]);

                PackageEquipLabel.text =
                    string.Format(GameInstance.Instance.CashShopLang.FindByName(package.Line2UiNameID), package.ProductAmounts[PackageProductType.UNIQUE_2]);

                PackageHeroLabel.text = string.Empty;
            }
        }

        // Runs for every shop type and reads whatever PackageHeroLabel currently holds; only the
        // AUTOBATTLE branch empties it, and the reset at the top does not touch it.
        if (PackageHeroLabel.text == string.Empty)
        {
            PackageDescriptionList[2].SetActive(false);
        }
        else
        {
            PackageDescriptionList[2].SetActive(true);
        }

        SetMainQuestNotiIcon(spec);
        SetGrowthPackageDetailedInfoButton(spec);
    }

    /// <summary>
    /// The quest notice icon shows only for the single hero summon stone with AmountPerSupply 1,
    /// and only while the main quest still needs a hero summon success.
    /// </summary>
    private void SetMainQuestNotiIcon(CashShopSpec spec)
    {
        if (spec.ProductType == CashShopProductType.SINGLE_SUMMON_STONE &&
            spec.AmountPerSupply == 1 &&
            MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.SUMMON, PubRareRequestMissionType.SUMMON_SUCCESS, "Hero") )
        {
            MainQuestNotiIcon.SetActive(true);
        }
        else
        {
            MainQuestNotiIcon.SetActive(false);
        }
    }

    #region Sending

    /// <summary>
    /// Requires ConnectedData to have been set by OnSetItemData.
    /// </summary>
    public void PurchaseButtonClicked()
    {
        ConfirmBuying(ConnectedData.Spec);
    }

    /// <summary>
    /// Dispatches by ProductType. CASH products confirm gem or gold spending and then call
    /// ConfirmBuyHandler; other price types do nothing. GEM and PACKAGE start the store purchase
    /// through Purchaser. Summon products stop at an inventory popup when temporary slots are in
    /// use, and otherwise pass through CheckFreePurchase and a gem confirmation to the gacha
    /// request.
    /// </summary>
    public static void ConfirmBuying(CashShopSpec spec)
    {
        string goodsName = string.Format(GameInstance.Instance.CashShopLang.FindByName(spec.UiNameID),
            spec.TotalSupplyAmount);

        switch (spec.ProductType)
        {
            case CashShopProductType.CASH:
                {
                    switch (spec.PriceType)
                    {
                        case CostType.JEWEL:
                            UiWinSimpleConfirmUseGem.Create(spec.Price, 
                                string.Format(ConstString.UI_Cashshop_PurchaseMsgFormat, goodsName),
                                () => ConfirmBuyHandler(spec), null);
                            break;
                        case CostType.GOLD:
                            UiWinSimpleConfirmUseGold.Create(spec.Price, 
                                string.Format(ConstString.UI_Cashshop_PurchaseMsgFormat, goodsName),
                                () => ConfirmBuyHandler(spec), null);
                            break;
                    }
                }
                break;
            case CashShopProductType.GEM:
            case CashShopProductType.PACKAGE:
                {
                    // Nothing else happens in this class after the store purchase starts: no
                    // confirmation and no BuyProduct request.
                    GameInstance.Instance.GlobalObjects.Purchaser.BuyProductID(spec.PurchaseProductID);
                }
                break;
            case CashShopProductType.SINGLE_SUMMON_STONE:
            case CashShopProductType.MULTI_SUMMON_STONE:
                {
                    if (GameInstance.Instance.PlayerData.InventoryData.IsUsingTemporarySlots(InventoryType.ARMY))
                    {
                        CommonProcedure.CreateNotEnoughInventoryPopUp(InventoryType.ARMY);
                    }
                    else
                    {
                        // The lambda is the paid path; CheckFreePurchase runs it only when no free
                        // purchase is available.
                        CheckFreePurchase(spec, () =>
                        {
                            UiWinSimpleConfirmUseGem.Create(spec.Price, ConstString.UI_Gacha_ConfirmRandomHireHeroByGemMsg, 
                                () => CreateConfirmHeroGachaPopUp(spec), null);
                        });
                    }
                }
                break;
            case CashShopProductType.SINGLE_SUMMON_EQUIP:
            case CashShopProductType.MULTI_SUMMON_EQUIP:
                {
                    if (GameInstance.Instance.PlayerData.InventoryData.IsUsingTemporarySlots(InventoryType.EQUIP))
                    {
                        CommonProcedure.CreateNotEnoughInventoryPopUp(InventoryType.EQUIP);
                    }
                    else
                    {
                        CheckFreePurchase(spec, () =>
                        {
                            UiWinSimpleConfirmUseGem.Create(spec.Price, ConstString.UI_Gacha_ConfirmRandomSummonEquipByGemMsg, 
                                () => CreateConfirmEquipGachaPopUp(spec), null);
                        });
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Chooses between a free and a paid purchase. When FreePurchaseIntervalHour is positive and a
    /// free purchase is available, it shows a free confirmation that requests the gacha with
    /// CostType.FREE and cost 0, and action is not run. In all other cases it runs action at once.
    /// </summary>
    private static void CheckFreePurchase(CashShopSpec spec, Action action)
    {
        string tempMessage = String.Empty;
        int tempCost = spec.Price;

        if (spec.FreePurchaseIntervalHour > 0)
        {
            if (CashShopHelper.CheckCanFreePurchase(spec) == true)
            {
                if (spec.ProductType == CashShopProductType.MULTI_SUMMON_STONE ||
                    spec.ProductType == CashShopProductType.SINGLE_SUMMON_STONE)
                {
                    tempMessage = ConstString.UI_CashShop_ConfirmHeroGachaFreePurchaseMsgFormat;
                }
                else
                {
                    tempMessage = ConstString.UI_CashShop_ConfirmEquipGachaFreePurchaseMsgFormat;
                }

                // Hero stone product types go to the hero gacha; every other type goes to the
                // equipment gacha.
                UiWinSimpleConfirm.CreateB1(tempMessage, () =>
                {
                    if (spec.ProductType == CashShopProductType.MULTI_SUMMON_STONE ||
                    spec.ProductType == CashShopProductType.SINGLE_SUMMON_STONE)
                        RequestHeroGacha(CostType.FREE, 0, spec.UniqueIndex);
                    else
                        RequestEquipGacha(CostType.FREE, 0, spec.UniqueIndex);
                });

            }
            else
            {
                action();
            }
        }
        else
        {
            action();
        }
    }

    /// <summary>
    /// Sends BuyProduct and, in the response callback, pays the cost locally, builds the hero
    /// results and announces high-grade heroes in chat. It then plays the book presentation with
    /// the result popup at its end, flags the hero inventory menu and advances summon commission
    /// and quest progress. The popup looks the spec up again by index.
    /// </summary>
    private static void RequestHeroGacha(CostType type, int cost, int index)
    {
        GameInstance.Instance.Network.CashShop.BuyProduct(new BuyCashShopProductRequestInfo()
        {
            PurchaseCostType = type,
            CostAmount = cost,
            ProductIndex = index
        },
        info =>
        {
            CashShopHelper.PaymentCost(info);
            HeroData[] newHeroData = CashShopHelper.GetHeroGachaResult(info);
            // Chat notices use the raw HeroInfo entries from the response, while the popup shows
            // the HeroData built from them.
            for (int i = 0; i < info.NewHeroFromGacha.Length; i++)
            {
                TrySendChatMessageOver5GradeHero(info.NewHeroFromGacha[i], false);
            }

            GameInstance.Instance.GlobalObjects.GachaPresentationManager.StartOpenBook(() =>
            {
                UiWinPopUpCashShopHeroGachaResult.Create(newHeroData, GameInstance.Instance.CashShopSpecManager.GetCashShopSpecByIndex(index));
            });        

            GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(MenuItemType.HeroInventory);
            PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.SUMMON_SUCCESS, "Hero");
            MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.SUMMON_SUCCESS, "Hero");
        });
    }

    /// <summary>
    /// Same flow as RequestHeroGacha, for equipment, without the commission or quest updates; it
    /// flags the same HeroInventory menu.
    /// </summary>
    private static void RequestEquipGacha(CostType type, int cost, int index)
    {
        GameInstance.Instance.Network.CashShop.BuyProduct(new BuyCashShopProductRequestInfo()
        {
            PurchaseCostType = type,
            CostAmount = cost,
            ProductIndex = index
        },
        info =>
        {
            CashShopHelper.PaymentCost(info);
            ItemInstance[] newEquipData = CashShopHelper.GetEquipGachaResult(info);
            // Loops over the response count but indexes the built result array, so
            // GetEquipGachaResult must return at least as many items as NewEquipFromGacha holds.
            for (int i = 0; i < info.NewEquipFromGacha.Length; i++)
            {
                TrySendChatMessageOver5GradeEquip(newEquipData[i], false);
            }

            GameInstance.Instance.GlobalObjects.GachaPresentationManager.StartOpenBook(() =>
            {
                UiWinPopUpCashShopEquipGachaResult.Create(newEquipData, GameInstance.Instance.CashShopSpecManager.GetCashShopSpecByIndex(index));
            });
            GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent(MenuItemType.HeroInventory);
        });
    }

    /// <summary>
    /// Final step of a paid hero summon. Only JEWEL, GOLD and MILEAGE prices are handled; any other
    /// type returns without a request. If the player cannot pay, the matching cannot-buy popup is
    /// shown and no request is sent.
    /// </summary>
    private static void CreateConfirmHeroGachaPopUp(CashShopSpec spec)
    {
        string tempMessage = string.Empty;
        Action action = null;

        switch (spec.PriceType)
        {
            case CostType.JEWEL:
                tempMessage = ConstString.Gem;
                action = CashShopHelper.ShowCannotBuyByGemPopUp;
                break;
            case CostType.GOLD:
                tempMessage = ConstString.Gold;
                action = CashShopHelper.ShowCannotBuyByGoldPopUp;
                break;
            case CostType.MILEAGE:
                tempMessage = ConstString.Mileage;
                action = CashShopHelper.ShowCannotBuyByMileagePopUp;
                break;
            default:
                return;
        }

        if (AccountProcedure.CanPay(spec.PriceType, spec.Price) == false)
        {
            action();
            return;
        }

        RequestHeroGacha(spec.PriceType, spec.Price, spec.UniqueIndex);
    }

    /// <summary>
    /// Posts a chat notice for heroes whose Grade converts to 4 or more. The message type tells
    /// apart the cash shop and the honor shop callers. The hero spec is found by UniqueName and
    /// must exist.
    /// </summary>
    public static void TrySendChatMessageOver5GradeHero(HeroInfo heroInfo, bool isHonorShop)
    {
        HeroSpec heroSpec = GameInstance.Instance.HeroSpec.FindByName(heroInfo.UniqueName);

        if (Convert.ToInt32(heroSpec.Grade) >= 4)
        {
            string msgType = "cash_shop";

            if (isHonorShop == true)
            {
                msgType = "honor_shop";
            }

            GameInstance.Instance.Chat.GeneralChannel.NoticeTakedHero(heroSpec, msgType);
        }
    }

    /// <summary>
    /// Equipment counterpart of CreateConfirmHeroGachaPopUp, with the same price-type and
    /// affordability checks before RequestEquipGacha.
    /// </summary>
    private static void CreateConfirmEquipGachaPopUp(CashShopSpec spec)
    {
        string tempMessage = string.Empty;
        Action action = null;

        switch (spec.PriceType)
        {
            case CostType.JEWEL:
                tempMessage = ConstString.Gem;
                action = CashShopHelper.ShowCannotBuyByGemPopUp;
                break;
            case CostType.GOLD:
                tempMessage = ConstString.Gold;
                action = CashShopHelper.ShowCannotBuyByGoldPopUp;
                break;
            case CostType.MILEAGE:
                tempMessage = ConstString.Mileage;
                action = CashShopHelper.ShowCannotBuyByMileagePopUp;
                break;
            default:
                return;
        }

        if (AccountProcedure.CanPay(spec.PriceType, spec.Price) == false)
        {
            action();
            return;
        }

        RequestEquipGacha(spec.PriceType, spec.Price, spec.UniqueIndex);
    }

    /// <summary>
    /// Same threshold as the hero notice, but applied to ItemRarity; the item's options, grades and
    /// name fields go into the chat notice.
    /// </summary>
    public static void TrySendChatMessageOver5GradeEquip(ItemInstance item, bool isHonorShop)
    {
        if(Convert.ToInt32(item.ItemRarity) >= 4)
        {            
            string sourceType = "cash_shop";

            if (isHonorShop == true)
            {
                sourceType = "honor_shop";
            }

            GameInstance.Instance.Chat.GeneralChannel.NoticeTakedItem(item.BaseItemIndex, item.Options,
                item.OptionValues, item.ItemRarity, item.InnerGrade, sourceType, item.SuperGrandSlammerName);
        }   
    }

    /// <summary>
    /// Buys a CASH product with gems or gold using the spec's price type, price and UniqueIndex.
    /// The response is applied by paying the cost and granting the goods, and a gained-amount popup
    /// appears only when the received type is JEWEL or GOLD.
    /// </summary>
    public static void ConfirmBuyHandler(CashShopSpec spec)
    {
        CashShop service = GameInstance.Instance.Network.CashShop;
        BuyCashShopProductRequestInfo requestInfo = new BuyCashShopProductRequestInfo
        {
            PurchaseCostType = spec.PriceType,
            CostAmount = spec.Price,
            ProductIndex = spec.UniqueIndex,
        };

        service.BuyProduct(requestInfo, responseInfo =>
        {
            CashShopHelper.PaymentCost(responseInfo);
            CashShopHelper.ReceiveGoods(responseInfo);

            switch (responseInfo.ReceivedType)
            {
                case CostType.JEWEL:
                    WinAmountOfGoodsGained.CreateGem(responseInfo.ReceivedAmount);
                    break;
                case CostType.GOLD:
                    WinAmountOfGoodsGained.CreateGold(responseInfo.ReceivedAmount);
                    break;
            }
        });
    }
    #endregion

    /// <summary>
    /// The detail button is shown only for the spec whose UniqueIndex is 501 and hidden for all
    /// others.
    /// </summary>
    private void SetGrowthPackageDetailedInfoButton(CashShopSpec spec)
    {
        if(spec.UniqueIndex == 501)
        {
            GrowthPackageDetailedInfoButtonObejct.SetActive(true);
        }
        else
        {
            GrowthPackageDetailedInfoButtonObejct.SetActive(false);
        }
    }

    /// <summary>
    /// Opens a notice window set to notice 4; if Create returns null, nothing is shown.
    /// </summary>
    public void OnGrowthPacakgeDetailedInfoButtonClicked()
    {
        UiWinNotice popup = UiWinNotice.Create();
        if (popup != null)
        {
            popup.SetNotice(4);
        }
    }

    /// <summary>
    /// Wrapper passed as the object argument of OnSetItemData. Update skips a null Spec, but
    /// OnSetItemData hands Spec straight to UpdateFrom, which reads it, so Spec must be set before
    /// the data is passed in.
    /// </summary>
    public class Data
    {
        public CashShopSpec Spec;
    }
}

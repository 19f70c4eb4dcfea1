/*
 * Holds client-side honor shop state: the offered hero names and rune indexes, which of them have
 * been bought, the next free refresh time, and prices by hero grade and rune rarity.
 * LoadFromServer takes the shop state from the account and requests prices, which arrive later in
 * a callback. Refresh and purchase calls go to the server. Local state, cost deductions and
 * rewards are applied only inside their response callbacks. Lookups for items that are not offered
 * throw exceptions.
 */
using System;
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;

public class HonorShopDataManager
{
    private List<string> currentHonorHeroes;
    private List<int> currentHonorRunes;
    private Dictionary<string, bool> isHeroPurchased;
    private Dictionary<int, bool> isRunePurchased;
    /// <summary>
    /// Compared with the current time on refresh to decide whether the refresh is charged.
    /// </summary>
    private UTCDateTime nextRefreshTime;

    /// <summary>
    /// Filled only by the RefreshPrice response and unset before it.
    /// </summary>
    private Dictionary<HeroGrade, int> heroPrice;
    private Dictionary<Rarity, int> runePrice;

    public HonorShopDataManager()
    {
    }

    public UTCDateTime NextRefreshTime
    {
        get
        {
            return this.nextRefreshTime;
        }
    }

    public void LoadFromServer(AccountInfo info)
    {
        this.currentHonorHeroes = info.HonorShopInfo.CurrentHonorHeroes;
        this.currentHonorRunes = info.HonorShopInfo.CurrentHonorRunes;
        this.isHeroPurchased = info.HonorShopInfo.IsHeroPurchased;
        this.isRunePurchased = info.HonorShopInfo.IsRunePurchased;
        this.nextRefreshTime = info.HonorShopInfo.NextRefreshTime;

        this.RefreshPrice();
    }

    /// <summary>
    /// This call is asynchronous. HonorHeroPrice and HonorRunePrice index these dictionaries, so
    /// they need this response to have arrived.
    /// </summary>
    private void RefreshPrice()
    {
        GameInstance.Instance.Network.HonorShop.RefreshPrice(
            delegate(HonorShopPriceInfo response)
            {
                this.heroPrice = response.HeroPrices;
                this.runePrice = response.RunePrices;
            });
    }

    /// <summary>
    /// Throws for a name that is not in this shop's offer; otherwise returns true while the hero is
    /// unbought.
    /// </summary>
    public bool IsHeroAvailable(string name)
    {
        if (!isHeroPurchased.ContainsKey(name))
        {
            throw new Exception("Invalid HonorHero Request");
        }

        return !isHeroPurchased[name];
    }

    public bool IsRuneAvailable(int index)
    {
        if (!isRunePurchased.ContainsKey(index))
        {
            throw new Exception("Invalid HonorRune Request");
        }

        return !isRunePurchased[index];
    }

    /// <summary>
    /// Resolves each offered name to its spec in offer order. One unknown name throws, and no
    /// partial list is returned.
    /// </summary>
    public List<HeroSpec> GetHonorHeroList()
    {
        List<HeroSpec> ret = new List<HeroSpec>();
        for (int i = 0; i < currentHonorHeroes.Count; ++i)
        {
            HeroSpec spec = GameInstance.Instance.HeroSpec.FindByName(currentHonorHeroes[i]);
            if (spec == null)
            {
                throw new Exception("Invalid HonorHero Request");
            }
            ret.Add(spec);
        }
        return ret;
    }

    public List<ItemGenBaseSpec> GetHonorRuneList()
    {
        List<ItemGenBaseSpec> ret = new List<ItemGenBaseSpec>();
        for (int i = 0; i < currentHonorRunes.Count; ++i)
        {
            ItemGenBaseSpec spec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(currentHonorRunes[i]);
            if (spec == null)
            {
                throw new Exception("Invalid HonorRune Request");
            }
            ret.Add(spec);
        }
        return ret;
    }

    /// <summary>
    /// The response handler reads the old refresh time before replacing it. Refreshing while that
    /// time is still in the future charges 60 MasterRune locally; refreshing after it is free.
    /// </summary>
    public void RefreshHonorShopList(CallbackDelegate callback)
    {
        GameInstance.Instance.Network.HonorShop.RefreshHonorShopList(
            delegate(HonorShopInfo response)
            {
                if (this.nextRefreshTime > UTCDateTime.Now)
                {
                    AccountProcedure.Pay(CostType.MasterRune, 60);
                }
                this.currentHonorHeroes = response.CurrentHonorHeroes;
                this.currentHonorRunes = response.CurrentHonorRunes;
                this.isHeroPurchased = response.IsHeroPurchased;
                this.isRunePurchased = response.IsRunePurchased;
                this.nextRefreshTime = response.NextRefreshTime;

                if (callback != null)
                {
                    callback();
                }
            });
    }

    /// <summary>
    /// Only checks that the hero is offered, not that it is still unbought. On the response it
    /// deducts the grade price in honor points, marks the hero bought, builds hero data from the
    /// returned hero and flags it as new before calling the optional callback.
    /// </summary>
    public void PurchaseHero(string name, CallbackDelegate<HeroData> callback)
    {
        if (!isHeroPurchased.ContainsKey(name))
        {
            throw new Exception("Invalid HonorHero Request");
        }

        GameInstance.Instance.Network.HonorShop.PurchaseHonorHero(name,
            delegate(HonorShopResponseInfo response)
            {
                var heroSpec = GameInstance.Instance.HeroSpec.FindByName(name);
                AccountProcedure.Pay(CostType.HonorPoint, GameInstance.Instance.PlayerData.HonorShopDataManager.HonorHeroPrice(name));
                isHeroPurchased[name] = true;

                var heroData = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(response.PurchasedHero, true);
                GameInstance.Instance.PlayerData.HeroManager.CheckAsNewHero(heroData);
                if (callback != null)
                {
                    callback(heroData);
                }
            });
    }

    /// <summary>
    /// A rune whose spec is UserCreated may be bought without being in the offer, and on success it
    /// sets an account flag instead of the purchased map. The returned rune is added to the
    /// inventory with isNew true, then passed to the callback.
    /// </summary>
    public void PurchaseRune(int index, CallbackDelegate<ItemInstance> callback)
    {
        var itemSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(index);
        if (itemSpec == null)
        {
            throw new Exception("Invalid HonorRune Request");
        }
        if (!itemSpec.UserCreated && !isRunePurchased.ContainsKey(index))
        {
            throw new Exception("Invalid HonorRune Request");
        }

        GameInstance.Instance.Network.HonorShop.PurchaseHonorRune(index,
            delegate(HonorShopResponseInfo response)
            {
                AccountProcedure.Pay(CostType.HonorPoint, GameInstance.Instance.PlayerData.HonorShopDataManager.HonorRunePrice(index));
                if (itemSpec.UserCreated)
                {
                    GameInstance.Instance.PlayerData.AccountData.SetSuperGrandSlamRuneAsBought();
                }
                else
                {
                    isRunePurchased[index] = true;
                }

                var itemInstance = response.PurchasedRune.Unpack();
                GameInstance.Instance.PlayerData.InventoryData.AddItem(itemInstance, true);
                if (callback != null)
                {
                    callback(itemInstance);
                }
            });
    }

    /// <summary>
    /// Looks up the price by the hero's grade. A grade missing from the price table throws
    /// KeyNotFoundException.
    /// </summary>
    public int HonorHeroPrice(string uniqueName)
    {
        HeroSpec spec = GameInstance.Instance.HeroSpec.FindByName(uniqueName);
        return heroPrice[spec.Grade];
    }

    /// <summary>
    /// Does the same lookup by the rune's rarity.
    /// </summary>
    public int HonorRunePrice(int uniqueIndex)
    {
        ItemGenBaseSpec spec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(uniqueIndex);
        return runePrice[spec.Rarity];
    }
}

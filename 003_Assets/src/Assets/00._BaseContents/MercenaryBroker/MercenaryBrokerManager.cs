/*
 * Drives the mercenary broker: it keeps the server's broker info, brings a broker NPC into the inn
 * owner room and runs a trade from the request to the result windows. LoadFromServer, or
 * SetCurrentBrokerInfo with enterBroker true, starts a coroutine that creates the NPC, walks it in
 * through a door and adds its indicator once its tactics reach "JustStay". TryToTrade sends the
 * chosen heroes' instance IDs. On success it applies the rewards, updates mission progress and
 * starts the trade event, which waits on hero loading behind a popup and then hands off to the
 * flow control coroutine. The inTrading flag is set from the start of the event to its finish.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MercenaryBrokerManager
{
    private MercenaryTradeEventFlowControl tradeEventFlowControl;
    private MercenaryTradeEventHeroLoadingControl heroLoadingControl;

    /// <summary>
    /// NpcControl and the flow control both get this manager so they can reach BrokerNPC and report
    /// back; all three helpers exist before any entry or trade coroutine can start.
    /// </summary>
    public MercenaryBrokerManager()
    {
        NpcControl = new MercenaryTradeEventNPCControl(this);
        heroLoadingControl = new MercenaryTradeEventHeroLoadingControl();
        tradeEventFlowControl = new MercenaryTradeEventFlowControl(this);
    }

    public MercenaryTradeEventNPCControl NpcControl
    {
        get;
        private set;
    }

    public void LoadFromServer(AccountInfo accountInfo)
    {
        // An account without broker info leaves the current info and the NPC untouched.
        if (accountInfo.MercenaryBroker == null)
        {
            return;
        }
        SetCurrentBrokerInfo(accountInfo.MercenaryBroker, true);
    }

    public HeroData BrokerNPC
    {
        get;
        private set;
    }

    bool inTrading;

    MercenaryBrokerInfo currentBrokerInfo;
    public void SetCurrentBrokerInfo(MercenaryBrokerInfo info, bool enterBroker)
    {
        currentBrokerInfo = info;
        if (enterBroker)
        {
            GameInstance.Instance.StartCoroutine(EnterBrokerActor());
        }
    }

    public MercenaryBrokerInfo GetCurrentBrokerInfo()
    {
        return currentBrokerInfo;
    }

    IEnumerator EnterBrokerActor()
    {
        // The spec named "MercenaryBroker" supplies both the NPC's hero data and its initial
        // tactics.
        var npcSpec = GameInstance.Instance.HeroSpec.FindByName("MercenaryBroker");
        // Data and actor are created only while BrokerNPC is null, and the actor-creation
        // coroutine is awaited before placing; later entries reuse the same NPC and only add it to
        // the room again.
        if (BrokerNPC == null)
        {
            BrokerNPC = GameInstance.Instance.PlayerData.HeroManager.CreateDummyHeroData(npcSpec, 1);
            yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(BrokerNPC));
        }

        var innOwnerRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.InnOwnerRoom);
        innOwnerRoom.AddEnteringHeroFromDoor(BrokerNPC, ActorFoeType.Entering, npcSpec.NPCTacticsOnInit, 1, false);
        
        // Polls once per frame until the NPC's tactics become "JustStay", so the indicator is
        // attached only after the entry walk has ended.
        while (BrokerNPC.Actor.Tactics.TacticsName != "JustStay")
        {
            yield return 0;
        }
        NpcControl.AddIndicator();
    }

    /// <summary>
    /// The instance IDs go to the server, while heroListToTrade itself is kept for the success
    /// callback, so the same heroes take part in the trade event; callbackAfterReceived runs last
    /// and only on success.
    /// </summary>
    public void TryToTrade(int tradeId, List<HeroData> heroListToTrade, System.Action callbackAfterReceived = null)
    {
        var ids = heroListToTrade.Select(x => x.InstanceID).ToList();
        GameInstance.Instance.Network.MercenaryBroker.Trade(tradeId, ids, rewardInfo =>
        {
            ApplyTradeResult(rewardInfo);
            StartTradeEvent(heroListToTrade, rewardInfo);
            PubRequestProcedure.UpdateCommissionProgress(PubRareRequestMissionType.MercenaryTrade);
            MainQuestProcedure.UpdateQuestProgress(PubRareRequestMissionType.MercenaryTrade);
            if (callbackAfterReceived != null)
            {
                callbackAfterReceived();
            }
        },
        (ServerFailureType failureType) =>
        {
            // The two known trade failures show a notice that closes every window on confirm; any
            // other failure stops the game. Each branch returns NoOperation, so no failure is
            // retried here.
            if (failureType == ServerFailureType.InvalidTradeTime)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Mercenary_UpdateTimePassed, () =>
                {
                    MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
                });
            }
            else if (failureType == ServerFailureType.HeroNotMatchedForTradeMercenaryBroker)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Mercenary_Warning4Herores, () =>
                {
                    MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
                });
            }
            else
            {
                Assets._02.Scripts.Network.NetworkAPIHelper.ExitSystemByInconsistency(failureType);
            }
            return FailoverActions.NoOperation;
        });    
    }

    /// <summary>
    /// Adds each currency in the result, then unpacks every additional reward into the inventory
    /// one item at a time.
    /// </summary>
    private void ApplyTradeResult(MercenaryTradeResultInfo rewardInfo)
    {
        AccountProcedure.IncreaseMileage(rewardInfo.HonorPoint);
        AccountProcedure.IncreaseGem(rewardInfo.Gem);
        AccountProcedure.IncreaseGold(rewardInfo.Gold, true);
        AccountProcedure.IncreaseStamina(rewardInfo.Stamina);
        var inventory = GameInstance.Instance.PlayerData.InventoryData;
        foreach (var info in rewardInfo.AdditionalRewards)
        {
            var item = ItemInstance.Unpack(info);
            inventory.AddItem(item, true);
        }
    }

    /// <summary>
    /// Hero loading is started first so AreHeroesReady can be polled by the waiting popup; the
    /// popup's done action starts the flow control coroutine, whose finish callback clears
    /// inTrading and opens the result windows.
    /// </summary>
    private void StartTradeEvent(List<HeroData> heroListToTrade, MercenaryTradeResultInfo rewardInfo)
    {
        heroLoadingControl.ReadyHeroes(heroListToTrade);
        inTrading = true;
        WinPopUp2C1.CreateC1WithoutTimer(ConstString.UI_MercenaryTrade_EnterWaitTitle,
            ConstString.UI_MercenaryTrade_EnterWaitingMsg,
            ConstString.UI_MercenaryTrade_EnterWaitingDoneMsg,
            heroLoadingControl.AreHeroesReady,
            () =>
            {
                GameInstance.Instance.ActorController.StartCoroutine(tradeEventFlowControl.StartTradeEvent(heroListToTrade, rewardInfo, () => OnTradeEventFinish(rewardInfo)));
            }, 0.5f);
    }

    private void OnTradeEventFinish(MercenaryTradeResultInfo rewardInfo)
    {
        inTrading = false;
        CreateResultWindow(rewardInfo);
    }

    /// <summary>
    /// Opens the broker window first and the trade result window after it.
    /// </summary>
    private void CreateResultWindow(MercenaryTradeResultInfo rewardInfo)
    {
        UiWinMercenaryBroker.Create();
        UiWinMercenaryTradeResult.Create(rewardInfo);
    }
}

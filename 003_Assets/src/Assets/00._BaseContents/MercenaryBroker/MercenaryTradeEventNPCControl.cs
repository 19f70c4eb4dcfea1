/*
 * Controls the broker NPC's animation and button indicator around a trade. NPCSummonGate clears
 * indicators, starts gate-opening tactics, plays a sound and pauses the NPC once the summon
 * animation is playing. ReturnToSit plays the ready animation, unpauses, restores the initial
 * tactics and re-adds the indicator once the NPC reaches "JustStay". showMainQuestNotiIcon keeps
 * the notice state so an indicator created later by AddIndicator shows it too. Every method reads
 * BrokerNPC.Actor from the manager, so the NPC must already have been created.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections;
using UnityEngine;

public class MercenaryTradeEventNPCControl
{
    MercenaryBrokerManager tradeManager;
    public ButtonIndicator ReturnQuestButtonIndicator;

    public MercenaryTradeEventNPCControl(MercenaryBrokerManager manager)
    {
        this.tradeManager = manager;
    }

    public IEnumerator NPCSummonGate()
    {
        var brokerNPC = tradeManager.BrokerNPC.Actor;
        brokerNPC.TavernHeadEvent.ButtonIndicatorManager.Clear();
        brokerNPC.HeroData.StartTactics("MercenaryBrokerOpenGate");
        GameInstance.Instance.GlobalEffectSoundManager.PlayRecruitingStartSound();

        string animName = ClientConstants.CharacterAnimationNames[(int)ActorAnimationType.SUMMON];
        // Waits a frame at a time until the summon animation is actually playing, then pauses the
        // NPC so it holds that pose.
        while (!brokerNPC.actionControl.IsPlaying(animName))
        {
            yield return null;
        }
        brokerNPC.Status.SetIsPaused(true);
    }
    public IEnumerator ReturnToSit()
    {
        var brokerNPC = tradeManager.BrokerNPC.Actor;
        var animName = ClientConstants.CharacterAnimationNames[(int)ActorAnimationType.SUMMON_READY];
        brokerNPC.actionControl.PlayAnimation(animName);
        // Checks every 0.2 seconds until the ready animation ends before unpausing.
        while (brokerNPC.actionControl.IsPlaying(animName))
        {
            yield return new WaitForSeconds(0.2f);
        }
        brokerNPC.Status.SetIsPaused(false);
        brokerNPC.HeroData.StartTactics(brokerNPC.HeroData.HeroSpec.NPCTacticsOnInit);
        while (brokerNPC.Tactics.TacticsName != "JustStay")
        {
            yield return null;
        }
        AddIndicator();
    }

    public void AddIndicator()
    {
        var brokerNPC = tradeManager.BrokerNPC.Actor;
        // Each call stores a new indicator in place of the old reference, then applies any pending
        // quest notice.
        ReturnQuestButtonIndicator = brokerNPC.TavernHeadEvent.ButtonIndicatorManager.Create(ButtonIndicatorType.MercenaryTrade);
        if (showMainQuestNotiIcon)
        {
            ReturnQuestButtonIndicator.ShowMainQuestNoti();
        }
    }

    bool showMainQuestNotiIcon;
    /// <summary>
    /// The flag is recorded even with no indicator yet, so the next AddIndicator picks it up.
    /// </summary>
    public void ShowMainQuestNotiIcon()
    {
        showMainQuestNotiIcon = true;
        if (ReturnQuestButtonIndicator != null)
        {
            ReturnQuestButtonIndicator.ShowMainQuestNoti();
        }
    }

    public void HideMainQuestNotiIcon()
    {
        showMainQuestNotiIcon = false;
        if (ReturnQuestButtonIndicator != null)
        {
            ReturnQuestButtonIndicator.HideMainQuestNoti();
        }
    }
}

/*
 * Sends a skill-enhance request for a target hero and a hero to consume, and applies the permitted
 * result locally when the server callback arrives. Callers poll IsServerResponsReached to learn
 * that the callback has run. Each new request clears it first, so an earlier answer is not
 * mistaken for the current one.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using static Inn.Network.API.Definitions.Spec.QuestSpec;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// 스킬 강화 서버 통신 관련 수행
/// </summary>
public class HeroSkillEnhanceServerControl
{
    /// <summary>
    /// Stays false from the moment a request is sent until OnRequestPermitted runs. The popup's
    /// wait dialog polls it.
    /// </summary>
    public bool IsServerResponsReached { get; private set; }
    public HeroData EvolvedHeroData { get; private set; }

    public void SendReinforceRequest(HeroData hero, HeroData consumedHero)
    {
        IsServerResponsReached = false;
        EvolvedHeroData = null;
        GameInstance.Instance.Network.TrainingRoom.SkillEnhance(hero.InstanceID, consumedHero.InstanceID, 
            x => OnRequestPermitted(hero, consumedHero, x) );
    }

    private void OnRequestPermitted(HeroData hero, HeroData consumedHero, TrainingRoomSkillEnhancePermitInfo info)
    {
        IsServerResponsReached = true;

        hero.HeroSkill.ResetSkill(info.SkillInfo);

        GameInstance.Instance.PlayerData.MissionManager
            .AddMissionCount(MissionTypes.SkillEnhance, 1);

        GameInstance.Instance.PlayerData.FormationDataManager.RemoveHeroesInParty(new System.Collections.Generic.List<HeroData>() { consumedHero });
        // Gold is paid using the cost reported by the server in the permit info.
        AccountProcedure.Pay(CostType.Gold, info.Cost);

        PubRequestProcedure.UpdateCommissionProgress(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.SkillEnhance, "SkillEnhance");
        MainQuestProcedure.UpdateQuestProgress(Inn.Network.API.Definitions.Spec.PubRareRequestMissionType.SkillEnhance, "SkillEnhance");
    }
}

using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;

/// <summary>
/// Asks the server to evolve a hero, and keeps the evolved hero it answers.
/// </summary>
public class HeroEvolutionServerControl
{
    public bool IsServerResponsReached { get; private set; }

    public HeroInfo EvolvedHeroInfo { get; private set; }

    public void SendReinforceRequest(HeroData targetHero)
    {
        IsServerResponsReached = false;
        EvolvedHeroInfo = null;

        GameInstance.Instance.Network.TrainingRoom.Evolution(targetHero.InstanceID, (TrainingRoomEvolutionPermitInfo info) =>
        {
            EvolvedHeroInfo = info.Hero;
            IsServerResponsReached = true;
        });
    }
}

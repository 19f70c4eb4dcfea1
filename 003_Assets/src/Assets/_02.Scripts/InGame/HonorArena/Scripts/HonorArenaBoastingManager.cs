/*
 * Places the Honor Arena mascot in the inn. This is either the last winner's hero, seated on the
 * inn's first event chair with a button showing the winner's name, or "Ellicksana_01" with an
 * empty-winner button when no winner name is stored. SetWinnerCharacter removes any earlier mascot
 * and asks the server for arena status. It refreshes winner info only when the stored season is
 * not the one just before the current season, and then calls SetCharacter. Creating, seating and
 * decorating the hero run in order inside coroutines on ActorController, and heroData keeps the
 * placed mascot between calls.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using System;
using System.Collections;
public class HonorArenaBoastingManager
{
    private HeroData heroData;

    public HonorArenaBoastingManager()
    {
    }

    public void SetWinnerCharacter()
    {
        if (heroData != null)
        {
            HeroProcedure.RemoveHero(heroData);
        }
        GameInstance.Instance.Network.HonorArena.Status(new CallbackDelegate<ArenaStatusInfo>((info) =>
        {
            int localSeasonIndex = GameInstance.Instance.PlayerData.AccountData.HonorArenaSeasonIndoexOfMascotCharacter;
            // Example: with current season 5, a stored index of 4 reuses the cached winner; any
            // other value fetches and stores the winner before placing it.
            if (localSeasonIndex == info.HonorArenaSeasonIndex - 1)
            {
                SetCharacter();
            }
            else
            {
                GameInstance.Instance.Network.HonorArena.GetWinnerMascotCharacter(new CallbackDelegate<HonorArenaWinnerMascotInfo>((charInfo) =>
                {
                    GameInstance.Instance.PlayerData.AccountData.SetHonorArenaMascotInfo(charInfo.CharacterUniqueName, charInfo.SeasonIndex, charInfo.UserName);
                    SetCharacter();
                }));
            }
        }));
    }

    private void SetCharacter()
    {
        string winnerCharName = GameInstance.Instance.PlayerData.AccountData.HonorArenaWinnerMascotCharacterUniqueName;
        if (!String.IsNullOrEmpty(winnerCharName))
        {
            GameInstance.Instance.ActorController.StartCoroutine(SetCharacterCorotine(winnerCharName));
        }
        else
        {
            GameInstance.Instance.ActorController.StartCoroutine(SetElixanaCoroutine());
        }
    }

    private IEnumerator SetCharacterCorotine(string charName)
    {
        yield return GameInstance.Instance.ActorController.StartCoroutine(CreateCharacter(charName));
        SitCharacter();
        heroData.Actor.ChangeState(HeroActorStateType.Rank1SitLoop);
        heroData.Actor.actionControl.PlayAnimation(ClientConstants.CharacterAnimationNames[(int)(CharacterAnimationTable.Rank1Happy + (int)CharacterAniSuffix.State)] as string);
        AddWinnerButton();
    }

    private IEnumerator SetElixanaCoroutine()
    {
        yield return GameInstance.Instance.ActorController.StartCoroutine(CreateCharacter("Ellicksana_01"));
        SitCharacter();
        heroData.Actor.ChangeState(HeroActorStateType.Sit, HeroActorSitStartType.Loop);
        AddEmptyButton();
    }

    private IEnumerator CreateCharacter(string uniqueName)
    {
        // Creates the hero with an actor under a temporary ID and waits for actor creation to
        // finish, so callers can use heroData.Actor after the yield.
        heroData = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataWithActor(uniqueName, ClientConstants.GenerateTempID(), 1, 0L, 0, 0, null, false, 0, 0, 0, 0, 0);
        yield return GameInstance.Instance.ActorController.StartCoroutine(
            GameInstance.Instance.PlayerData.HeroManager.WaitForActorCreationgDone(heroData)
            );
    }

    private void SitCharacter()
    {
        LevelData level = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Inn);
        level.AddActor(heroData.Actor, ActorFoeType.event_);
        // The actor has just joined the inn level as an event actor; it is now moved onto the
        // first event chair of the level's Sit feature and takes that chair's rotation.
        UnityEngine.GameObject Chair = level.LvRendering.GetFeature<LevelFeatureSit>(LevelFeatureType.Sit).EventMains[0];
        heroData.Actor.SetPosition(Chair.transform.position);
        heroData.Actor.transform.rotation = Chair.transform.rotation;
    }

    private void ErasePersonality()
    {
        heroData.HeroSpec.Personality = String.Empty;
    }

    private void AddWinnerButton()
    {
        var actor = heroData.Actor;
        HonorArenaWinnerIndicator winnerButton = actor.TavernHeadEvent.ButtonIndicatorManager.Create(ButtonIndicatorType.HonorArenaWinner) as HonorArenaWinnerIndicator;
        winnerButton.SetName(GameInstance.Instance.PlayerData.AccountData.HonorArenaWinnerName);
    }

    private void AddEmptyButton()
    {
        var actor = heroData.Actor;
        HonorArenaEmptyWinnerIndicator emptyButton = actor.TavernHeadEvent.ButtonIndicatorManager.Create(ButtonIndicatorType.HonorArenaEmptyWinner) as HonorArenaEmptyWinnerIndicator;
        // The default hero's display name comes from the hero-name language table, looked up by
        // its UiNameId.
        var name = GameInstance.Instance.HeroNameLangSpec.FindByName(heroData.HeroSpec.UiNameId);
        emptyButton.SetName(name);
    }
}

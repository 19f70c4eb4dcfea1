using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;

/// <summary>
/// A party's power: the sum of its heroes' battle power.
/// </summary>
public static class PartyPowerProcedure
{
    public static int GetPartyPower(List<HeroData> heroes)
    {
        int power = 0;
        for (int i = 0; i < heroes.Count; ++i)
        {
            if (heroes[i] != null)
            {
                power += heroes[i].Parameters.BattlePower();
            }
        }

        return power;
    }

    // a party as the server sends it (an arena player's)
    public static int GetPartyPower(HeroInfo[] party)
    {
        var heroes = new List<HeroData>();
        for (int i = 0; i < party.Length; ++i)
        {
            HeroData hero = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(party[i], false);
            hero.Parameters.InitBuffs();
            heroes.Add(hero);
        }

        return GetPartyPower(heroes);
    }
}

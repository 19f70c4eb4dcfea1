/*
 * Counts hired heroes whose spec grade matches the given grade by scanning the full hired list.
 */
using System.Linq;
using System;

public static class HiredHeroCountProcedure{
public static int HiredHeroCount(Inn.Network.API.Definitions.Types.HeroGrade grade)
{
var hiredHeroes = GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes;

    var count = hiredHeroes.Where(x => x.HeroSpec.Grade == grade).Count();

    return count;
}
}

using Inn.Network.API.Definitions.Spec;

/// <summary>
/// 명예의 전당과 관련된 기능 제공.
/// </summary>
public static class HonorHeroDataProcedure
{
    /// <returns>명예의 전당 영웅이면 true 반환.</returns>
    public static bool IsHonorHero(HeroSpec spec)
    {
        const string honorHeroKeyword = "honor";

        // Case-insensitive substring match, so any unique name containing "honor" anywhere
        // qualifies.
        if (spec.UniqueName.ToLower().Contains(honorHeroKeyword))
            return true;

        return false;
    }
}

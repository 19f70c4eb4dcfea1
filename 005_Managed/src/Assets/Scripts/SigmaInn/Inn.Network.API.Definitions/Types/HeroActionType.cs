namespace Inn.Network.API.Definitions.Types
{
	public enum HeroActionType
	{
		DoNothing = 0,
	}
}

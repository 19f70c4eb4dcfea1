namespace Inn.Network.API.Definitions.Types
{
	/// <summary>
	/// What a hero is busy with. Bit flags: a hero may do several things at once
	/// (HeroActionTypeStatus), the highest value is the representative one.
	/// </summary>
	public enum HeroActionType
	{
		/// <summary>
		/// DoNothing is zero, so HasFlag(DoNothing) is true for every value; test it with ==
		/// instead.
		/// </summary>
		DoNothing = 0,
		Dungeon = 1 << 0,
		InBed = 1 << 1,
		InTraining = 1 << 2,
		Cooking = 1 << 3,
		ItemModifying = 1 << 4,
		Alchemy = 1 << 5,
		FloorReinforcing = 1 << 6,
		PvP = 1 << 7,
	}
}

namespace Inn.Network.API.Definitions.Types
{
	/// <summary>
	/// 던전 등급
	/// </summary>
	public enum StageType
	{
		/// <summary>
		/// 필드
		/// </summary>
		Field,
		/// <summary>
		/// 사냥
		/// </summary>
		Hunting,
		/// <summary>
		/// 시나리오
		/// </summary>
		Scenario,
		/// <summary>
		/// 주간
		/// </summary>
		Weekly,
		/// <summary>
		/// 게릴라
		/// </summary>
		Guerrilla,
		/// <summary>
		/// 공성전
		/// </summary>
		Pvp,
		/// <summary>
		/// 숨겨진 던전
		/// </summary>
		Hidden,
		/// <summary>
		/// 강림
		/// </summary>
		Advent,

		// further members the client code reads
		ISLAND,
		/// <summary>
		/// Values here are implicit and continue after Advent, so inserting a member anywhere above
		/// shifts every later value.
		/// </summary>
		Boss,
		BossStage,
		EventBoss,
		NormalBossEvent,
		Stage3,
		Stage5,

		#region other names of the members above
		// names the client code reads for the members above
		SCENARIO_DUNGEON = Scenario,
		/// <summary>
		/// An alias has the same value as its member, so ToString on that value may give either
		/// name.
		/// </summary>
		Dungeon = Scenario,
		BATTLE = Scenario,
		Normal = Scenario,
		WeeklyDungeon = Weekly,
		GuerrillaDungeon = Guerrilla,
		ArenaBattle = Pvp,
		ARENA = Pvp,
		PvPDungeon = Pvp,
		AdventDungeon = Advent,
		Expedition = Advent,
		#endregion
	}
}

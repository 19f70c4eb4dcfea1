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
	}
}

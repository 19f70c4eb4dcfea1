namespace Inn.Network.API.Definitions.Types
{
	/// <summary>
	/// 비정상 상태이상 목록
	/// </summary>
	public enum UnusualCondition
	{
		/// <summary>
		/// Each condition is one bit, so a set of them is their OR. Without [Flags], ToString on a
		/// combination gives a number.
		/// </summary>
		None = 0,
		Stun = 1 << 0, //기절
		Petrify = 1 << 1, //석화
		Freezing = 1 << 2, //빙결
		Confusion = 1 << 3, //혼란
		Silence = 1 << 4, //침묵
		Poison = 1 << 5, //중독
		Burn = 1 << 6, //화상
		Bleed = 1 << 7, //출혈
		Thorn = 1 << 8, //가시
		Aggro = 1 << 9, //도발
		ClearAggro = 1 << 10, //도발해제
		Max = 1 << 11,

		// further members the client code reads
		Invincibility = 1 << 12,
		MANACUTTED = 1 << 13,

		#region other names of the members above
		// names the client code reads for the members above
		Petrification = Petrify,
		Freeze = Freezing,
		Reflect = Thorn,
		AntiCondition = Max,
		#endregion
	}
}

namespace Inn.Network.API.Definitions.Types
{
	/// <summary>
	/// 일 타입
	/// </summary>
	public enum WorkType
	{
		/// <summary>
		/// 없음
		/// </summary>
		Invalid = 0,
		/// <summary>
		/// 건설
		/// </summary>
		Build = 1,
		/// <summary>
		/// 연금
		/// </summary>
		Alchemy = 2,
		/// <summary>
		/// 요리
		/// </summary>
		Cook = 3,
		/// <summary>
		/// 침대 회복
		/// </summary>
		Bed = 4,
		/// <summary>
		/// 훈련실
		/// </summary>
		Training = 5,
		/// <summary>
		/// 수정
		/// </summary>
		Modify = 6,
		/// <summary>
		/// 전투
		/// </summary>
		Exploration = 7,

		// further members the client code reads
		GiantStone = 8,
		/// <summary>
		/// The numbers are written out, so a new member does not renumber the others.
		/// </summary>
		EnhanceStone = 9,

		#region other names of the members above
		// names the client code reads for the members above
		FloorReinforce = Build,
		/// <summary>
		/// Aliases share their member's number, so ToString on Build or Modify may give any name of
		/// that value.
		/// </summary>
		Reinforce = Build,
		Cooking = Cook,
		Bedroom = Bed,
		HeroSkill = Training,
		BlacksmithModify = Modify,
		Enhance = Modify,
		#endregion
	}
}

namespace Inn.Network.API.Definitions.Types
{
	/// <summary>
	/// 행동력 회복 상품 타입
	/// </summary>
	public enum StaminaRefillType
	{
		/// <summary>
		/// 젬 완전회복
		/// </summary>
		FullGem,
		/// <summary>
		/// 우애도 완전회복
		/// </summary>
		FullFriendshipPoint,
		/// <summary>
		/// 젬 반회복
		/// </summary>
		HalfGem,

		#region other names of the members above
		// names the client code reads for the members above
		Gem = FullGem,
		/// <summary>
		/// An alias equals its member's value, so ToString may give either name.
		/// </summary>
		StaminaCapsule = FullFriendshipPoint,
		#endregion
	}
}

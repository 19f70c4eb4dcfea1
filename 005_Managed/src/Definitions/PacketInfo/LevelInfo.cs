using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// 로비에서 사용하는 층, 레벨 정보와 그에 따른 유닛셋
	/// </summary>
	public class LevelInfo
	{
		public long InstanceID;

		/// <summary>
		/// 층, 레벨에 따른 유닛셋을 로딩할 때 활용
		/// </summary>
		public string SpecName;

        /// <summary>
        /// floor is the only lower-case member here, so name-matching serializers see it as
        /// "floor".
        /// </summary>
        public int floor;
        
		public int Level;

		/// <summary>
		/// The status is kept as a raw int flag value.
		/// </summary>
		public int RawStatusFlag;
	}
}

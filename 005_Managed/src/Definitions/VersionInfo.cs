namespace Inn.Network.API.Definitions
{
	/// <summary>
	/// 실제 데이터는 config.xml에 있는 서버 버전 정보를 활용합니다.
	/// </summary>
	public class VersionInfo
	{
		public int AssetRevision { get; set; }

		public int BinaryRevision { get; set; }

		public long ProtocolCRC { get; set; }

		public int MajorVersion { get; set; }

		public int MinorVersion { get; set; }

		/// <summary>
		/// Binary revision comes before asset revision. For example, major 1, minor 2, binary 3,
		/// asset 4 and CRC 5 give "v1.2.3.4.5".
		/// </summary>
		public override string ToString()
		{
			return string.Format("v{0}.{1}.{2}.{3}.{4}",
				MajorVersion,
				MinorVersion,
				BinaryRevision,
				AssetRevision,
				ProtocolCRC
			);
		}
	}
}

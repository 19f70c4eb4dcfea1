using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions.Spec
{
    public class BlacksmithSpec
    {
        public int BlacksmithLevel;			// 대장간 레벨
        /// <summary>
        /// Stored as given; nothing here checks that UnlockLvMin is at most UnlockLvMax.
        /// </summary>
        public int UnlockLvMin;				// 개방에 필요한 요구 최소레벨
        public int UnlockLvMax;				// 개방에 필요한 요구 최대레벨
        public int BenchCount;              // 작업대 Count
    }
}

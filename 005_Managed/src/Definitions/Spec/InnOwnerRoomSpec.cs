using Inn.Network.API.Definitions.Types;


namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// 여관 주인 방 스펙 테이블
    /// </summary>   
    public class InnOwnerRoomSpec
    {
        // 시설 레벨
        public int      InnOwnerRoomLevel;                  // 여관 주인 방 레벨
        /// <summary>
        /// One row per owner room level. This limit applies while the room is at that level.
        /// </summary>
        public int      FloorReinforceLevelLimit;           // 강화가능 레벨
    }
}

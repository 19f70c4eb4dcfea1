namespace ChatServer.Definition.Packet
{
    /// <summary>
    /// Read-only view of UserData. The object behind it can still be changed through UserData's
    /// setters.
    /// </summary>
    public interface IUserDataReadOnly
    {
        string GameUserID { get; }
        string UserID { get; }
        string DisplayName { get; }
        string PublicUserCode { get; }
        string Token { get; }
        int GeneralChannelIndex { get; }
    }    
    /// <summary>
    /// 유저 정보 데이터 클래스
    /// </summary>
    public class UserData : IUserDataReadOnly
    {
        /// <summary>
        /// 게임 서버에서 가지고 있는 유저 ID
        /// </summary>
        string _gameUserID = null;
        /// <summary>
        /// Web Auth 유저 아이디
        /// </summary>
        string _userID = null;
        /// <summary>
        /// 유저 디스플레이 이름
        /// </summary>
        string _displayName = null;
        /// <summary>
        /// 유저 공개 코드
        /// </summary>
        string _publicUserCode = null;
        /// <summary>
        /// WebAuth에서 받아온 유저 토큰
        /// </summary>
        string _token = null;
        /// <summary>
        /// General Channel 인덱스
        /// </summary>
        int _generalChannelIndex = 0;

        /// <summary>
        /// Every string field starts null and is filled only through these setters, with no checks.
        /// </summary>
        public string GameUserID
        {
            get => _gameUserID;
            set => _gameUserID = value;
        }
        public string UserID
        {
            get => _userID;
            set => _userID = value;
        }
        public string DisplayName
        {
            get => _displayName;
            set => _displayName = value;
        }
        public string PublicUserCode
        {
            get => _publicUserCode;
            set => _publicUserCode = value;
        }
        public string Token
        {
            get => _token;
            set => _token = value;
        }
        /// <summary>
        /// Starts at 0, the same as an unassigned int, so a fresh UserData looks the same as one
        /// set to index 0.
        /// </summary>
        public int GeneralChannelIndex
        {
            get => _generalChannelIndex;
            set => _generalChannelIndex = value;
        }
    }
}

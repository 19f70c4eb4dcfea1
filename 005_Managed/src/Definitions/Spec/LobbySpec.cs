/*
 * Per lobby level, how many friends can be added.
 */
namespace Inn.Network.API.Definitions.Spec
{
    public class LobbySpec
    {
        public int LobbyLevel;
        public int AddFriendsLimit;
    }
}

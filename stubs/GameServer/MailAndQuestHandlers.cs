// Stand-in for the game server: areas I and M, the mailbox and the quests (each part in its own file).
namespace GameServer
{
    public partial class Server
    {
        partial void RegisterMailAndQuestHandlers()
        {
            RegisterMailHandlers();
            RegisterQuestHandlers();
            RegisterMainQuestHandlers();
            RegisterAdventAndCollectHandlers();
        }
    }
}

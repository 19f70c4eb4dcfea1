// Stand-in for the game server: the mailbox (/mailbox/...); mails are kept per account until they expire.
using System.Linq;
using gartaVel.Engine.Time;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterMailBoxHandlers()
        {
            handlers["/mailbox/getall"] = request =>
                request.RequireAccount().Mails.Where(m => m.ExpireTime > UTCDateTime.Now).ToList();
        }
    }
}

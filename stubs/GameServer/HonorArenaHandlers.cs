// Stand-in for the game server: the honor arena (/honorarena/...); seasons follow the project's ArenaSeasonTime rule.
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;
using Server.Logic.Arena;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The index of the current honor arena season; the stand-in's first season is 1.</summary>
        public int HonorArenaSeasonIndex = 1;

        private readonly ArenaSeasonTime arenaSeasonTime = new ArenaSeasonTime(() => UTCDateTime.Now);

        private void RegisterHonorArenaHandlers()
        {
            // A player who has not fought yet has no score or rank and a full set of tickets.
            handlers["/honorarena/status"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                if (account.HonorArena == null)
                    account.HonorArena = new ArenaStatusInfo
                    {
                        Ticket = SharedConstants.MaxHonorArenaTicket,
                        NextTicketSupplyTime = UTCDateTime.Now,
                        TimeStamp = UTCDateTime.Now,
                    };
                account.HonorArena.SeasonID = arenaSeasonTime.GetCurrentSeasonID();
                account.HonorArena.HonorArenaSeasonIndex = HonorArenaSeasonIndex;
                account.HonorArena.TotalRank = Accounts.Count;
                return account.HonorArena;
            };

            // The super grand slam rune the player won, on sale until its end time.
            handlers["/honorarena/getsupergrandslamrune"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                return new HonorArenaSuperGrandSlamRuneInfo
                {
                    NamePrefix = info.HonorArenaSuperGrandSlamRunePrefix,
                    RuneUniqueIndex = info.HonorArenaSuperGrandSlamRuneUniqueIndex,
                    AchievedSeasonIndex = info.HonorArenaSuperGrandSlamSeasonIndex,
                    SaleEndTime = info.HonorArenaSuperGrandSlamRuneSaleEndTime,
                    HasNewRune = info.HasNewHonorArenaSuperGrandSlamRune && info.HonorArenaSuperGrandSlamRuneSaleEndTime > UTCDateTime.Now,
                };
            };
        }
    }
}

// Stand-in for the game server: what the title screen asks before login (maintenance, versions, review status),
// the patch server's list and the error log.
using System.Collections.Generic;
using gartaVel.Engine.Log;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The end of the current (or last) maintenance; the game is closed until then.</summary>
        public UTCDateTime MaintenanceEndTime = UTCDateTime.MinValue;

        /// <summary>Protocol CRCs of the client versions this server still accepts as old ones ("OLD").</summary>
        public readonly Dictionary<long, string> OldVersions = new Dictionary<long, string>();

        /// <summary>Protocol CRCs of client versions not released yet (a build in Apple's review): this server does not list them.</summary>
        public readonly HashSet<long> UnreleasedVersions = new HashSet<long>();

        /// <summary>Whether the server is the one Apple's review uses.</summary>
        public bool AppleReview;

        /// <summary>The version line that heads the patch list; no files are listed to download.</summary>
        public string PatchVersion = "1";

        public readonly List<LogContent> ErrorLog = new List<LogContent>();

        /// <summary>The paths of the patch lists asked for, in order.</summary>
        public readonly List<string> PatchListRequests = new List<string>();

        // What the game may still ask while the server is in maintenance; it refuses the rest with ServerIsMaintenance.
        private static readonly HashSet<string> maintenancePaths = new HashSet<string>
        {
            "/maintenancestatus/getstatus", "/compatibleversion/getversionsinfo", "/applereviewstatus/getstatus",
        };

        private void RegisterStartHandlers()
        {
            handlers["/maintenancestatus/getstatus"] = request => MaintenanceEndTime;
            handlers["/applereviewstatus/getstatus"] = request => AppleReview;
            handlers["/compatibleversion/getversionsinfo"] = request =>
            {
                // The client's own version is the current one, unless it is an old or an unreleased one.
                var versions = new Dictionary<long, string>(OldVersions);
                if (request.Version != null && !versions.ContainsKey(request.Version.ProtocolCRC) && !UnreleasedVersions.Contains(request.Version.ProtocolCRC))
                    versions[request.Version.ProtocolCRC] = SharedVersionNew;
                return versions;
            };
            handlers["/log/error"] = request =>
            {
                ErrorLog.Add(request.Read<LogContent>());
                return (long)ErrorLog.Count;
            };
        }

        private const string SharedVersionNew = Inn.Base.Common.Constant.SharedConstants.NewVersionString;

        // The patch server: GET <anything>/patchlist_client_*.txt gives the version line and no files.
        private string Get(string path)
        {
            if (path.EndsWith(".txt") && path.Contains("patchlist_client_"))
            {
                PatchListRequests.Add(path);
                return PatchVersion + "\n";
            }
            return null;
        }
    }
}

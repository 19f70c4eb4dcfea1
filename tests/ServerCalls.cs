using System;
using System.Linq;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>A signed-in account on the server stand-in, and calls of the game's services waited for.</summary>
    public static class ServerCalls
    {
        /// <summary>Creates and signs in an account; gives its state on the server.</summary>
        public static AccountInfo SignIn(ServerStandIn s, string name)
        {
            // Login reuses the token given to Create, so the two must be built the same way.
            // Create's result is not checked; a refusal shows up at the login assert, whose
            // message carries s.LastFailure.
            Do(s, done => s.Network.Account.Create(name, "token-" + name, PlatformTypes.Test, LanguageType.English, done, f => { s.LastFailure = f; return FailoverActions.NONE; }));
            AuthLoginToClient login = Ask<AuthLoginToClient>(s, done => s.Network.Auth.Login("token-" + name, PlatformTypes.Test, done, f => { s.LastFailure = f; return FailoverActions.NONE; }));
            Assert.IsNotNull(login, "login: " + s.LastFailure);
            s.Network.SetAccountID(login.AccountID);
            return s.Server.Accounts[login.AccountID].Info;
        }

        /// <summary>Gives the account a hero of the spec; its instance ID.</summary>
        public static long AddHero(AccountInfo info, string uniqueName = "Knight")
        {
            // IDs follow the inventory count: an empty inventory gives 100, one hero gives 101. If
            // that key is already held, the hero stored there is replaced.
            long id = 100 + info.HeroInventory.Count;
            info.HeroInventory[id.ToString()] = new HeroInfo { UniqueName = uniqueName, InstanceID = id, CurrentLevel = 1 };
            return id;
        }

        /// <summary>Runs a call and gives its answer (default when refused: the refusal is s.LastFailure).</summary>
        public static T Ask<T>(ServerStandIn s, Action<CallbackDelegate<T>> call)
        {
            T result = default(T);
            bool done = false;
            // Cleared first, so a failure left by an earlier call cannot end this wait at once.
            s.LastFailure = null;
            call(r => { result = r; done = true; });
            // Ends on the answer or on a refusal; if neither comes, RunUntil throws
            // TimeoutException.
            s.RunUntil(() => done || s.LastFailure != null);
            return result;
        }

        /// <summary>Runs a call without an answer; true when it was not refused.</summary>
        public static bool Do(ServerStandIn s, Action<CallbackDelegate> call)
        {
            bool done = false;
            s.LastFailure = null;
            call(() => done = true);
            s.RunUntil(() => done || s.LastFailure != null);
            // False means a refusal arrived and no answer did.
            return done;
        }

        /// <summary>
        /// Asserts that the call is refused, and with exactly the expected failure.
        /// </summary>
        public static void Refused(ServerStandIn s, ServerFailureType expected, Action<CallbackDelegate> call)
        {
            Assert.IsFalse(Do(s, call), "not refused");
            Assert.AreEqual(expected, s.LastFailure);
        }
    }
}

/*
 * Drives account creation, login and retrieval, and a refused login, through the game's NetworkAPI
 * over HTTP to an in-process ServerStandIn. Each call's callback sets a local on success, and a
 * refusal lands in s.LastFailure. RunUntil then steps frames until one of the two is set, so each
 * wait ends either way.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    [TestFixture]
    public class ServerStandInTest
    {
        [Test]
        public void AccountCreateLoginRetrieveOverHttp()
        {
            using (var s = new ServerStandIn())
            {
                bool created = false;
                s.Network.Account.Create("Innkeeper", "token-1", PlatformTypes.Test, LanguageType.English, () => created = true, f => { s.LastFailure = f; return Inn.Client.Network.RawClients.FailoverActions.NONE; });
                s.RunUntil(() => created || s.LastFailure != null);
                Assert.IsTrue(created, "create: " + s.LastFailure);

                AuthLoginToClient login = null;
                s.Network.Auth.Login("token-1", PlatformTypes.Test, r => login = r, f => { s.LastFailure = f; return Inn.Client.Network.RawClients.FailoverActions.NONE; });
                s.RunUntil(() => login != null || s.LastFailure != null);
                Assert.IsNotNull(login, "login: " + s.LastFailure);
                // Retrieve comes only after the login's account ID is set on NetworkAPI, the same
                // order ServerCalls.SignIn keeps.
                s.Network.SetAccountID(login.AccountID);

                AccountInfo info = null;
                s.Network.Account.Retrieve(r => info = r);
                s.RunUntil(() => info != null || s.LastFailure != null);
                Assert.AreEqual("Innkeeper", info.name);
                // A fresh account is expected to hold SharedConstants.InitialGoldAmount gold.
                Assert.AreEqual(Inn.Base.Common.Constant.SharedConstants.InitialGoldAmount, info.gold);
            }
        }

        [Test]
        public void LoginOfAnUnknownAccountIsRefusedWithLoginFailure()
        {
            using (var s = new ServerStandIn())
            {
                // The success callback fails the test, so only a refusal may end the wait below.
                s.Network.Auth.Login("nobody", PlatformTypes.Test, r => Assert.Fail("logged in"), f => { s.LastFailure = f; return Inn.Client.Network.RawClients.FailoverActions.NONE; });
                s.RunUntil(() => s.LastFailure != null);
                Assert.AreEqual(ServerFailureType.LoginFailure, s.LastFailure);
            }
        }
    }
}

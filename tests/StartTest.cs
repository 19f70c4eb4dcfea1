/*
 * Runs the game in an IsolatedGame against an in-process ServerStandIn and checks the start-up
 * path. That covers the title's maintenance check, the version check's choice of patch list, guest
 * login with account creation, and a login refused for maintenance. Server settings go in before
 * the game is constructed when the title's own checks are under test, and after it when the login
 * should meet them.
 */
using System;
using System.Linq;
using gartaVel.Engine.Time;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The start, through the example's Host with the server stand-in in-process: title, login, loading, main UI.</summary>
    [TestFixture]
    public class StartTest
    {
        /// <summary>
        /// The same ProtocolCRC that ServerStandIn's RawClient sends; it keys the server's
        /// OldVersions and UnreleasedVersions entries below.
        /// </summary>
        private const long ClientProtocolCRC = 2441364974;

        [Test]
        public void ANewAccountReachesTheMainUi()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                Assert.IsTrue(game.Tap("TouchTheScreenTexture"), "the title screen takes the start tap");
                Assert.IsTrue(game.Tap("GuestButton"));
                // Confirming the guest login sends it to a server that has no accounts yet.
                Assert.IsTrue(game.Tap("OKButton"));
                // The server knows no such guest: the login is refused and the game asks for a name.
                Assert.That(game.Labels(), Has.Member("WinCreateACcount(Clone): TitleLabel: Create Account"));
                Assert.IsTrue(game.Type("NameInput", "Innkeeper"));
                Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: Innkeeper"));
                // Typing the name creates exactly one account on the server, under that name.
                Assert.AreEqual("Innkeeper", s.Server.Accounts.Values.Single().Info.name);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        /// <summary>
        /// -1 puts the end a minute in the past, so there is no maintenance; 90 puts it an hour and
        /// a half ahead.
        /// </summary>
        [TestCase(-1, false)]
        [TestCase(90, true)]
        public void TheTitleChecksTheMaintenanceEndTime(int minutesToEnd, bool inMaintenance)
        {
            using (var s = new ServerStandIn())
            {
                s.Server.MaintenanceEndTime = UTCDateTime.Now.AddMinutes(minutesToEnd);
                // The end time's ticks are turned into local time and printed as HH:mm, the form
                // the message is expected in.
                DateTime end = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(s.Server.MaintenanceEndTime.Ticks));
                string message = "MessageLabel: The server is under maintenance until " + end.ToString("HH:mm") + ".";
                using (var game = new IsolatedGame())
                {
                    Assert.AreEqual(inMaintenance, game.Labels().Any(l => l.EndsWith(message)));
                    // The patch list is asked for once when the title is not in maintenance, and
                    // not at all when it is.
                    Assert.AreEqual(!inMaintenance, s.Server.PatchListRequests.Count == 1, "the title goes on to the patch list");
                    if (inMaintenance)
                    {
                        Assert.IsTrue(game.Tap("OKButton"));
                        Assert.IsTrue(game.QuitRequested);
                    }
                }
            }
        }

        /// <summary>
        /// NEW is entered in neither list and gets the stage list. OLD is mapped in OldVersions and
        /// gets STAGE_OLD. null marks the version unreleased, which gets the stage list, or the QA
        /// list under Apple review.
        /// </summary>
        [TestCase("NEW", false, "/STAGE/patchlist_client_stage.txt")]
        [TestCase("OLD", false, "/STAGE_OLD/patchlist_client_stage.txt")]
        [TestCase(null, false, "/STAGE/patchlist_client_stage.txt")]
        [TestCase(null, true, "/QA/patchlist_client_qa.txt")]
        public void TheVersionCheckPicksThePatchList(string listedAs, bool appleReview, string patchList)
        {
            using (var s = new ServerStandIn())
            {
                if (listedAs == "OLD")
                    s.Server.OldVersions[ClientProtocolCRC] = listedAs;
                else if (listedAs == null)
                    s.Server.UnreleasedVersions.Add(ClientProtocolCRC);
                s.Server.AppleReview = appleReview;
                using (var game = new IsolatedGame())
                {
                    // The patch list is asked for exactly once, as the game starts and before any
                    // tap.
                    CollectionAssert.AreEqual(new[] { patchList }, s.Server.PatchListRequests);
                    Assert.IsTrue(game.Tap("TouchTheScreenTexture"));
                    Assert.IsTrue(game.Tap("GuestButton"), "the login window");
                }
            }
        }

        [Test]
        public void ALoginRefusedForMaintenanceSaysSoAndQuits()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Maintenance is set after the game is made, so the title has gone past its check
                // and the guest login meets it instead.
                s.Server.MaintenanceEndTime = UTCDateTime.Now.AddHours(1);
                game.Tap("TouchTheScreenTexture");
                game.Tap("GuestButton");
                game.Tap("OKButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotificationForTitle(Clone): MessageLabel: The server is under maintenance."));
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.QuitRequested);
                // The refused login leaves the server with no account.
                Assert.IsEmpty(s.Server.Accounts);
            }
        }
    }
}

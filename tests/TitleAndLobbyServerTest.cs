using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using Server.Definitions.PacketInfo;

namespace Program.Tests
{
    /// <summary>The server stand-in's title and lobby paths (areas F and G), called through the game's own services.</summary>
    [TestFixture]
    public class TitleAndLobbyServerTest
    {
        /// <summary>
        /// Replaced before each test, so no account or setting carries over.
        /// </summary>
        private ServerStandIn s;

        [SetUp]
        public void StartServer() { s = new ServerStandIn(); }

        /// <summary>
        /// Dispose also clears the INN_SERVER_URL that ServerStandIn set.
        /// </summary>
        [TearDown]
        public void StopServer() { s.Dispose(); }

        /// <summary>
        /// Its signature fits the services' failure callbacks, so it is passed as a method group.
        /// </summary>
        private FailoverActions Failed(ServerFailureType failure)
        {
            s.LastFailure = failure;
            return FailoverActions.NONE;
        }

        // A new account on the Test platform, signed in; its state as the server keeps it.
        private GameServer.ServerAccount SignIn(string name, PlatformTypes platform = PlatformTypes.Test)
        {
            // Create's success callback takes no value, so it is wrapped as done(true) to fit
            // Call<bool>.
            Call<bool>(done => s.Network.Account.Create(name, "token-" + name, platform, LanguageType.English, () => done(true), Failed));
            AuthLoginToClient login = Call<AuthLoginToClient>(done => s.Network.Auth.Login("token-" + name, platform, done, Failed));
            s.Network.SetAccountID(login.AccountID);
            return s.Server.Accounts[login.AccountID];
        }

        /// <summary>
        /// Unlike ServerCalls.Ask, a refusal fails the test here instead of returning default.
        /// </summary>
        private T Call<T>(Action<CallbackDelegate<T>> call)
        {
            T result = default(T);
            bool done = false;
            s.LastFailure = null;
            call(r => { result = r; done = true; });
            s.RunUntil(() => done || s.LastFailure != null);
            Assert.IsNull(s.LastFailure);
            return result;
        }

        /// <summary>
        /// Nothing ends the wait on success, so a call that is not refused runs RunUntil out to its
        /// TimeoutException.
        /// </summary>
        private void Refused(ServerFailureType failure, Action call)
        {
            s.LastFailure = null;
            call();
            s.RunUntil(() => s.LastFailure != null);
            Assert.AreEqual(failure, s.LastFailure);
        }

        [Test]
        public void AccountEnquiriesAndMascot()
        {
            GameServer.ServerAccount other = SignIn("Other");
            GameServer.ServerAccount me = SignIn("Innkeeper");
            // Lookups by user ID and by the lowercase name "other" both find the account named
            // Other.
            Assert.AreEqual("Other", Call<AccountEnquiryResult>(done => s.Network.Account.EnquiryAccount(other.Info.userId, done, Failed)).UserName);
            Assert.AreEqual(other.Info.userId, Call<AccountEnquiryResult>(done => s.Network.Account.EnquiryAccount("other", done, Failed)).UserID);
            Assert.AreEqual("Other", Call<string>(done => s.Network.Account.EnquiryAccountByAccountID(other.AccountID, done)));
            // An unknown account ID answers an empty name rather than a refusal.
            Assert.AreEqual("", Call<string>(done => s.Network.Account.EnquiryAccountByAccountID("GOOGLE:nobody", done)));
            Refused(ServerFailureType.FindingUserFailed, () => s.Network.Account.EnquiryAccount("Nobody", r => { }, Failed));

            // A mascot needs a hero of its face hired first.
            Refused(ServerFailureType.NoSpec, () => s.Network.Account.SetAccountMascot(999, HeroGrade.Grade1, () => { }));
            // Set 54 is refused with NotUnlocked while no hero of it is held, unlike 999, which is
            // refused as NoSpec.
            Refused(ServerFailureType.NotUnlocked, () => s.Network.Account.SetAccountMascot(54, HeroGrade.Grade1, () => { }));
            // A hero named 54_Alice_01 in the inventory is what lets set 54 through.
            me.Info.HeroInventory["1"] = new HeroInfo { UniqueName = "54_Alice_01", InstanceID = 1 };
            Call<bool>(done => s.Network.Account.SetAccountMascot(54, HeroGrade.Grade1, () => done(true)));
            Assert.AreEqual(54, Call<AccountEnquiryResult>(done => s.Network.Account.EnquiryAccount("Innkeeper", done, Failed)).Mascot.SetID);
        }

        [Test]
        public void LinkNeedsAPlatformSignInAndReplacesTheAccountThere()
        {
            SignIn("Googler", PlatformTypes.Google);
            GameServer.ServerAccount me = SignIn("Innkeeper");
            var link = new AccountLinkRequestInfo { PlatformType = PlatformTypes.Google, AccessToken = "token-Googler" };
            // The link is refused while the Google sign-in for that token is not confirmed.
            Refused(ServerFailureType.AccountLinkFailed, () => s.Network.Account.LinkAccount(link, () => { }));

            s.Server.ConfirmedPlatformSignIns.Add("GOOGLE:token-Googler");
            Call<bool>(done => s.Network.Account.LinkAccount(link, () => done(true)));
            AuthLoginToClient login = Call<AuthLoginToClient>(done => s.Network.Auth.Login("token-Googler", PlatformTypes.Google, done, Failed));
            // The Google login now lands on the Innkeeper's account object, and the Googler's
            // account is gone, leaving one.
            Assert.AreSame(me, s.Server.Accounts[login.AccountID]);
            Assert.AreEqual(1, s.Server.Accounts.Count);
        }

        [Test]
        public void ResetForDevStartsTheSignedInAccountOver()
        {
            GameServer.ServerAccount me = SignIn("Innkeeper");
            me.Info.gold = 5;
            // A token that is not the signed-in account's is refused with
            // Account_PlatformResetFailed.
            Refused(ServerFailureType.Account_PlatformResetFailed, () => s.Network.Account.ResetForDev("token-Other", PlatformTypes.Test, () => { }, Failed));
            Call<bool>(done => s.Network.Account.ResetForDev("token-Innkeeper", PlatformTypes.Test, () => done(true), Failed));
            AccountInfo info = Call<AccountInfo>(done => s.Network.Account.Retrieve(done));
            Assert.AreEqual(SharedConstants.InitialGoldAmount, info.gold);
            // The reset puts gold back to the initial amount while the user ID stays the same.
            Assert.AreEqual(me.Info.userId, info.userId);
        }

        [Test]
        public void DailyReceiptProductGivesItsGemsOnceADayWithinItsTerm()
        {
            AccountInfo info = SignIn("Innkeeper").Info;
            // Service 301 is refused until the account holds it; it is then added as due a minute
            // ago and ending in three days.
            Refused(ServerFailureType.DailyReceiptProduct_InvalidService, () => s.Network.Account.TakeDailyReceiptProduct(301, r => { }));
            info.DailyReceiptProductServices[301] = new DailyReceiptProductServiceInfo
            {
                ProductIndex = 301, NextReceiveTime = UTCDateTime.Now.AddMinutes(-1), ServiceEndTime = UTCDateTime.Now.AddDays(3),
            };
            DailyReceiptProductServiceInfo service = Call<DailyReceiptProductServiceInfo>(done => s.Network.Account.TakeDailyReceiptProduct(301, done));
            // Taking it adds 10 gems and moves the next receive time into the future, so a second
            // take at once is refused with NotYet.
            Assert.AreEqual(SharedConstants.InitialGemAmount + 10, info.cash);
            Assert.IsTrue(service.NextReceiveTime > UTCDateTime.Now);
            Refused(ServerFailureType.DailyReceiptProduct_NotYet, () => s.Network.Account.TakeDailyReceiptProduct(301, r => { }));
        }

        [Test]
        public void IntroAndTutorialsFinishInTheirOrder()
        {
            // Only under the setting does a new account start in the intro tutorial, with the forest level its camera starts on.
            AccountInfo other = SignIn("Barkeep").Info;
            // Barkeep was signed in before the setting, so it stands as the account without the
            // intro.
            s.Server.NewAccountTutorial = true;
            AccountInfo info = SignIn("Innkeeper").Info;
            Assert.AreEqual(new[] { null, TutorialNames.IntroTutorial }, new[] { other.CurrentTutorialName, info.CurrentTutorialName });
            Assert.AreEqual(new[] { 0, 1 }, new[] { other, info }.Select(i => i.LevelInventory.Values.Count(l => l.SpecName == "Forest_01")));
            s.Network.Intro.SawSynopsis(Failed);
            // SawSynopsis takes only a failure callback, so the wait is on the server clearing
            // ShowSynopsisFlag.
            s.RunUntil(() => !info.ShowSynopsisFlag);
            Call<bool>(done => s.Network.Intro.Battle(() => done(true)));
            Refused(ServerFailureType.Tutorial_AlreadyCleared, () => s.Network.Intro.Battle(() => { }));

            // The pub tutorial is refused while the account is on Tutorial1. Each finish must
            // match the current step: Tutorial1 goes to Tutorial2, the portal finish takes
            // Tutorial2, and the scenario dungeon leads to Tutorial4.
            Refused(ServerFailureType.Tutorial_InvalidTutorialName, () => s.Network.Tutorial.FinishPubTutorial(TutorialNames.PubTutorial, r => { }));
            Assert.AreEqual("Tutorial2", Call<IntroTutorialResultInfo>(done => s.Network.Tutorial.FinishIntroTutorial("Tutorial1", done)).NewTutorialName);
            Refused(ServerFailureType.Tutorial_AlreadyCleared, () => s.Network.Tutorial.FinishIntroTutorial("Tutorial1", r => { }));
            Refused(ServerFailureType.Tutorial_InvalidTutorialName, () => s.Network.Tutorial.FinishPortalTutorial("Tutorial1", r => { }));
            Call<PortalTutorialResultInfo>(done => s.Network.Tutorial.FinishPortalTutorial("Tutorial2", done));
            Assert.AreEqual("Tutorial4", Call<ScenarioDungeonTutorialResultInfo>(done => s.Network.Tutorial.FinishScenarioDungeonTutorial(done)).NewTutorialName);
            PubTutorialResultInfo pub = Call<PubTutorialResultInfo>(done => s.Network.Tutorial.FinishPubTutorial("Tutorial4", done));
            // Finishing the pub tutorial pays its RewardGemCount in gems and leaves the tutorial
            // name empty.
            Assert.AreEqual(SharedConstants.InitialGemAmount + pub.RewardGemCount, info.cash);
            Assert.AreEqual("", info.CurrentTutorialName);
        }

        [Test]
        public void StaminaIsSuppliedUpToTheLevelsMaxAndRefilledForItsCost()
        {
            GameServer.ServerAccount me = SignIn("Innkeeper");
            UpdateStaminaResultInfo stamina = Call<UpdateStaminaResultInfo>(done => s.Network.Stamina.UpdateAndGetStamina(done));
            // A new account starts at 30 stamina, and a full-gem refill then is refused.
            Assert.AreEqual(30, stamina.Stamina);
            Refused(ServerFailureType.InvalidStaminaRefillRequest, () => s.Network.Stamina.RefillStamina(StaminaRefillType.FullGem, r => { }));

            // Spent 11 minutes ago: two supplies since.
            me.Info.stamina = 10;
            me.Info.stamina_next_supply_time = UTCDateTime.Now.AddMinutes(SharedConstants.StaminaSupplyIntervalMinutes - 11);
            Assert.AreEqual(12, Call<UpdateStaminaResultInfo>(done => s.Network.Stamina.UpdateAndGetStamina(done)).Stamina);

            Refused(ServerFailureType.NotEnoughFriendShipPoint, () => s.Network.Stamina.RefillStamina(StaminaRefillType.FullFriendshipPoint, r => { }));
            stamina = Call<UpdateStaminaResultInfo>(done => s.Network.Stamina.RefillStamina(StaminaRefillType.FullGem, done));
            // The full-gem refill restores 30 stamina and takes StaminaRefillGemCost gems, which
            // the test expects to leave the account at 0 gems.
            Assert.AreEqual(new object[] { 30, CostType.Gem, SharedConstants.StaminaRefillGemCost, 0L },
                new object[] { stamina.Stamina, stamina.PurchasedCostType, stamina.PurchasedAmount, me.Info.cash });
            me.Info.stamina = 0;
            // At 0 gems even the half-gem refill is refused with NotEnoughGem.
            Refused(ServerFailureType.NotEnoughGem, () => s.Network.Stamina.RefillStamina(StaminaRefillType.HalfGem, r => { }));
        }

        [Test]
        public void TouchEventsGiveGoldAndGemsInTheirRange()
        {
            AccountInfo info = SignIn("Innkeeper").Info;
            int gold = Call<int>(done => s.Network.TouchEvent.GetGold(done));
            int gem = Call<int>(done => s.Network.TouchEvent.GetGem(done));
            Assert.That(gold, Is.InRange(SharedConstants.MinGoldGainByTouchHero, SharedConstants.MaxGoldGainByTouchHero));
            Assert.That(gem, Is.InRange(SharedConstants.MinGemGainByTouchHero, SharedConstants.MaxGemGainByTouchHero));
            // Both random amounts land on the account on top of the initial gold and gems.
            Assert.AreEqual(new[] { SharedConstants.InitialGoldAmount + gold, SharedConstants.InitialGemAmount + gem }, new[] { info.gold, info.cash });
        }

        [Test]
        public void MaintenanceExpenseIsEarnedByTheHourAFloorWaited()
        {
            AccountInfo info = SignIn("Innkeeper").Info;
            // Floor 7 is refused until a level with that instance ID is added; its first harvest
            // earns 0, and a second at once is refused as not yet due.
            Refused(ServerFailureType.AutoEarning_InvalidLevel, () => s.Network.AutoEarning.HarvestMaintenanceExpense(7, r => { }));
            info.LevelInventory["7"] = new LevelInfo { InstanceID = 7, Level = 2 };
            Assert.AreEqual(0, Call<EarnedMaintenanceExpenseInfo>(done => s.Network.AutoEarning.HarvestMaintenanceExpense(7, done)).EarnedGoldAmount);
            Refused(ServerFailureType.AP_GenerationTimeIsNotYetCome, () => s.Network.AutoEarning.HarvestMaintenanceExpense(7, r => { }));

            // Last gain 190 minutes ago at level 2: three whole hours pay 3 × 2 ×
            // MaintenanceExpenseGoldPerLevelHour. The 10 minutes left over stay unpaid, so the new
            // gain time is about 10 minutes back.
            info.MaintenanceExpenses["7"] = UTCDateTime.Now.AddMinutes(-190);
            EarnedMaintenanceExpenseInfo earned = Call<EarnedMaintenanceExpenseInfo>(done => s.Network.AutoEarning.HarvestMaintenanceExpense(7, done));
            Assert.AreEqual(3 * 2 * GameServer.Server.MaintenanceExpenseGoldPerLevelHour, earned.EarnedGoldAmount);
            Assert.AreEqual(SharedConstants.InitialGoldAmount + earned.EarnedGoldAmount, info.gold);
            Assert.That((UTCDateTime.Now - earned.NewGainTime).TotalMinutes, Is.InRange(9.0, 11.0));
        }

        [Test]
        public void HotkeysChangeTheAccountOrAreRefused()
        {
            SignIn("Innkeeper");
            var hotkey = new HotkeyForTestInfo { command = HotkeyForTestInfo.CommandType.GetGold, value = 500 };
            // GetGold with value 500 adds 500 gold, and AccountLevelUp raises the level to 2.
            Assert.AreEqual(SharedConstants.InitialGoldAmount + 500, Call<AccountInfo>(done => s.Network.Hotkey.Command(hotkey, done)).gold);
            hotkey.command = HotkeyForTestInfo.CommandType.AccountLevelUp;
            Assert.AreEqual(2, Call<AccountInfo>(done => s.Network.Hotkey.Command(hotkey, done)).level);
            // A second level-up is refused with InvalidLevel, and GetAllHero with
            // NoHotkeyFunction. The one-argument Command takes no success callback, which Refused
            // does not need.
            Refused(ServerFailureType.InvalidLevel, () => s.Network.Hotkey.Command(hotkey));
            hotkey.command = HotkeyForTestInfo.CommandType.GetAllHero;
            Refused(ServerFailureType.NoHotkeyFunction, () => s.Network.Hotkey.Command(hotkey));
        }
    }
}

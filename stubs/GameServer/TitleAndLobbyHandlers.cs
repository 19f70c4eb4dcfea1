// Stand-in for the game server: the title's account paths (/account/... beside AccountHandlers'), the intro
// (/intro/...) and the new account's tutorial (/tutorial/...). A new account starts in the tutorial (Tutorial1) only
// under the setting INN_NEW_ACCOUNT_TUTORIAL=1 (an environment variable; a test sets NewAccountTutorial instead).
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Server.Definitions.PacketInfo;

namespace GameServer
{
    public partial class ServerAccount
    {
        /// <summary>Whether the intro battle (/intro/battle) was reported fought.</summary>
        public bool IntroBattleFought;
    }

    public partial class Server
    {
        /// <summary>
        /// The platform sign-ins ("PLATFORM:token", as an account ID) the platforms would confirm; the sign-in stand-ins
        /// give none, so only a test's own entry lets /account/linkaccount through.
        /// </summary>
        public readonly HashSet<string> ConfirmedPlatformSignIns = new HashSet<string>();

        /// <summary>The gems the pub tutorial (the last of the new account's tutorials) rewards; no spec table names it.</summary>
        public const int PubTutorialRewardGems = 100;

        /// <summary>The heroes a new account in the tutorial has: the scenario tutorial sets up a party of four of them
        /// (TutorialIntroBuilder.cs:459-472).</summary>
        public static readonly string[] TutorialHeroes = { "Archer_01", "Knight1", "Knight2", "Mage1" };

        /// <summary>Whether a new account starts in the first tutorial, as the real server started it (INN_NEW_ACCOUNT_TUTORIAL=1).</summary>
        public bool NewAccountTutorial = System.Environment.GetEnvironmentVariable("INN_NEW_ACCOUNT_TUTORIAL") == "1";

        // The new account's tutorials in their order (TutorialManager's map), each finished by its path.
        private static readonly string[] tutorialOrder =
        {
            TutorialNames.IntroTutorial, TutorialNames.PortalTutorial, TutorialNames.ScenarioDungeonTutorial, TutorialNames.PubTutorial,
        };

        partial void RegisterTitleAndLobbyHandlers()
        {
            RegisterTitleHandlers();
            RegisterLobbyHandlers();
        }

        private void RegisterTitleHandlers()
        {
            handlers["/account/enquiryaccountbyid"] = request =>
            {
                long userID = request.Read<long>();
                return Enquiry(FindEnquiredAccount(Accounts.Values.FirstOrDefault(a => a.Info.userId == userID)));
            };
            handlers["/account/enquiryaccountbyname"] = request => Enquiry(FindEnquiredAccount(FindAccountByName(request.Read<string>())));

            // The name of the account kept under that ID, empty if none (the client then links without a warning).
            handlers["/account/enquiryaccountbyaccountid"] = request =>
            {
                ServerAccount account;
                return Accounts.TryGetValue(request.Read<string>() ?? "", out account) ? account.Info.name : string.Empty;
            };

            // A face the account has unlocked (a hero of that set and grade hired) becomes its mascot.
            handlers["/account/setaccountmascot"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var mascot = request.Read<AccountMascotInfo>();
                List<HeroSpec> heroes = LobbySpecTable<HeroSpec>("HeroSpec_Data");
                if (mascot == null || !heroes.Any(h => h.SetID == mascot.SetID && h.Grade == mascot.Grade))
                    throw new Refusal(ServerFailureType.NoSpec);
                bool unlocked = (info.AccountMascotUnlockState ?? new Dictionary<long, AccountMascotInfo>()).Values
                                    .Any(m => m.SetID == mascot.SetID && m.Grade == mascot.Grade)
                                || (info.HeroInventory ?? new Dictionary<string, HeroInfo>()).Values
                                    .Any(hero => heroes.Any(h => h.UniqueName == hero.UniqueName && h.SetID == mascot.SetID && h.Grade == mascot.Grade));
                if (!unlocked)
                    throw new Refusal(ServerFailureType.NotUnlocked);
                info.AccountMascot = new AccountMascotInfo { SetID = mascot.SetID, Grade = mascot.Grade };
                return null;
            };

            // For development: the signed-in account starts over as a new account of the same name and user ID.
            handlers["/account/resetaccount_for_dev"] = request =>
            {
                var login = request.Read<LoginRequestInfo>();
                ServerAccount account = FindAccount(login.PlatformType, login.AccessToken);
                if (account == null || account != request.Account)
                    throw new Refusal(ServerFailureType.Account_PlatformResetFailed);
                var reset = new ServerAccount
                {
                    AccountID = account.AccountID,
                    Platform = account.Platform,
                    AccessToken = account.AccessToken,
                    ApiKey = account.ApiKey,
                    SessionIndex = account.SessionIndex,
                    LastLoginTime = account.LastLoginTime,
                    Info = NewAccountInfo(account.Info.name, ParseLanguage(account.Info.language)),
                };
                reset.Info.accountId = account.AccountID;
                reset.Info.userId = account.Info.userId;
                Accounts[account.AccountID] = reset;
                return null;
            };

            // The account is kept under the platform's sign-in from now on; an account already there gives way.
            handlers["/account/linkaccount"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var link = request.Read<AccountLinkRequestInfo>();
                string accountID = link == null ? null : link.PlatformType + ":" + link.AccessToken;
                if (link == null || link.PlatformType == PlatformTypes.DEV || string.IsNullOrEmpty(link.AccessToken)
                    || !ConfirmedPlatformSignIns.Contains(accountID))
                    throw new Refusal(ServerFailureType.AccountLinkFailed);
                if (accountID == account.AccountID)
                    throw new Refusal(ServerFailureType.AccountLinkFailed, "already linked");
                Accounts.Remove(accountID);
                Accounts.Remove(account.AccountID);
                account.AccountID = account.Info.accountId = accountID;
                account.Platform = link.PlatformType;
                account.AccessToken = link.AccessToken;
                Accounts[accountID] = account;
                return null;
            };

            // A product bought for a term hands out its daily gems once a day until the term ends.
            handlers["/account/takedailyreceiptproduct"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                int index = request.Read<TakeDailyReceiptProductRequestInfo>().ProductIndex;
                DailyReceiptProductServiceInfo service;
                CashShopSpec product = LobbySpecTable<CashShopSpec>("CashshopSpec_CashShop").FirstOrDefault(p => p.UniqueIndex == index);
                UTCDateTime now = UTCDateTime.Now;
                if (info.DailyReceiptProductServices == null || !info.DailyReceiptProductServices.TryGetValue(index, out service)
                    || product == null || product.ShopType != CashShopType.DailyShop || now >= service.ServiceEndTime)
                    throw new Refusal(ServerFailureType.DailyReceiptProduct_InvalidService);
                if (now < service.NextReceiveTime)
                    throw new Refusal(ServerFailureType.DailyReceiptProduct_NotYet);
                info.cash += product.AmountPerSupply;
                service.NextReceiveTime = CommonCalculator.NextDailyReceiptProductServiceTime(now);
                return service;
            };

            handlers["/intro/synopsis"] = request =>
            {
                request.RequireAccount().Info.ShowSynopsisFlag = false;
                return null;
            };

            // The intro battle is fought once, within the intro tutorial.
            handlers["/intro/battle"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                if (account.IntroBattleFought || IsTutorialCleared(account.Info, TutorialNames.IntroTutorial))
                    throw new Refusal(ServerFailureType.Tutorial_AlreadyCleared);
                account.IntroBattleFought = true;
                return null;
            };

            handlers["/tutorial/finishintro"] = request => new IntroTutorialResultInfo
            {
                NewTutorialName = FinishTutorial(request, TutorialNames.IntroTutorial, request.Read<FinishTutorialRequestInfo>().TutorialName),
            };
            handlers["/tutorial/finishportal"] = request => new PortalTutorialResultInfo
            {
                NewTutorialName = FinishTutorial(request, TutorialNames.PortalTutorial, request.Read<FinishPortalTutorialRequestInfo>().TutorialName),
            };

            // The party the tutorial's dungeon was cleared with, if sent, is of the account's heroes.
            handlers["/tutorial/finishscenariodungeon"] = request =>
            {
                var finish = request.Read<FinishScenarioDungeonTutorialRequestInfo>();
                AccountInfo info = request.RequireAccount().Info;
                List<long> party = finish.PartyMemberIdList ?? new List<long>();
                if (finish.IsDeadList != null && finish.IsDeadList.Count != party.Count)
                    throw new Refusal(ServerFailureType.PartyInfoInvalid);
                if (party.Any(id => info.HeroInventory == null || !info.HeroInventory.Values.Any(h => h.InstanceID == id)))
                    throw new Refusal(ServerFailureType.InvalidHero);
                return new ScenarioDungeonTutorialResultInfo
                {
                    NewTutorialName = FinishTutorial(request, TutorialNames.ScenarioDungeonTutorial, finish.TutorialName),
                };
            };

            handlers["/tutorial/finishpub"] = request =>
            {
                FinishTutorial(request, TutorialNames.PubTutorial, request.Read<FinishPubTutorialRequestInfo>().TutorialName);
                request.Account.Info.cash += PubTutorialRewardGems;
                return new PubTutorialResultInfo { RewardGemCount = PubTutorialRewardGems, RewardItemList = new List<ItemInfo>() };
            };
        }

        private static ServerAccount FindEnquiredAccount(ServerAccount account)
        {
            if (account == null)
                throw new Refusal(ServerFailureType.FindingUserFailed);
            return account;
        }

        private static LanguageType ParseLanguage(string language)
        {
            LanguageType type;
            return System.Enum.TryParse(language, out type) ? type : default(LanguageType);
        }

        // A new account starts in the intro tutorial, whose camera starts on the forest above the inn (its level, LevelType.Forest).
        private void StartNewAccountTutorial(AccountInfo info)
        {
            info.CurrentTutorialName = tutorialOrder[0];
            var forest = new LevelInfo { InstanceID = ++lastLevelID, SpecName = "Forest_01", floor = info.LevelInventory.Count + 1, Level = 1 };
            info.LevelInventory[forest.InstanceID.ToString()] = forest;
        }

        private static bool IsTutorialCleared(AccountInfo info, string name)
        {
            return info.ClearedTutorialNames != null && info.ClearedTutorialNames.Contains(name);
        }

        // The tutorial the path finishes must be the one the account is in; the next one in order follows (none after the last).
        private static string FinishTutorial(Request request, string pathTutorial, string name)
        {
            AccountInfo info = request.RequireAccount().Info;
            if (name != pathTutorial)
                throw new Refusal(ServerFailureType.Tutorial_InvalidTutorialName);
            if (IsTutorialCleared(info, name))
                throw new Refusal(ServerFailureType.Tutorial_AlreadyCleared);
            if (info.CurrentTutorialName != name)
                throw new Refusal(ServerFailureType.Tutorial_InvalidTutorialName);
            if (info.ClearedTutorialNames == null)
                info.ClearedTutorialNames = new List<string>();
            info.ClearedTutorialNames.Add(name);
            int next = System.Array.IndexOf(tutorialOrder, name) + 1;
            info.CurrentTutorialName = next < tutorialOrder.Length ? tutorialOrder[next] : string.Empty;
            return info.CurrentTutorialName;
        }

        // A spec table as the client reads it (Resources/<table>.json).
        private static List<T> LobbySpecTable<T>(string table) where T : new()
        {
            return new SpecLoader<T>(table, true).GetAllSpecList() ?? new List<T>();
        }
    }
}

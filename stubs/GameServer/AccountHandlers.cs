// Stand-in for the game server: sign-in and accounts (/auth/..., /account/..., /intro/...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using gartaVel.Engine.Time;
using gartaVel.Engine.UserNameVerification;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        public readonly Dictionary<string, ServerAccount> Accounts = new Dictionary<string, ServerAccount>();
        private long lastUserID = 1000;
        private int lastSessionIndex;
        private long lastLevelID = 5000;

        // The same rule the client checks a name with (AccountAPIs).
        private static readonly UserNameVerifier nameVerifier = new UserNameVerifier(new UserNameVerifierOptions
        {
            BlacklistExpressions = new[] { @"\p{IsHangulJamo}", @"\p{IsHangulCompatibilityJamo}" },
            UseWhiteSpace = false,
            UseNonWordCharacter = false,
        }, 24);

        private void RegisterAccountHandlers()
        {
            handlers["/auth/login"] = request =>
            {
                var login = request.Read<LoginRequestInfo>();
                ServerAccount account = FindAccount(login.PlatformType, login.AccessToken);
                if (account == null)
                    throw new Refusal(ServerFailureType.LoginFailure);
                account.ApiKey = Guid.NewGuid().ToString("N");
                account.SessionIndex = ++lastSessionIndex;
                account.LastLoginTime = UTCDateTime.Now;
                return new AuthLoginToClient
                {
                    AccountID = account.AccountID,
                    SessionIndex = account.SessionIndex,
                    apikey = account.ApiKey,
                    apikey_timestamp = UTCDateTime.Now,
                };
            };

            handlers["/account/create"] = request =>
            {
                var create = request.Read<CreateAccountRequestInfo>();
                if (FindAccount(create.PlatformType, create.AccessToken) != null)
                    throw new Refusal(ServerFailureType.AlreadyHaveAccount);
                CheckUserName(create.UserName);
                var account = new ServerAccount
                {
                    AccountID = create.PlatformType + ":" + create.AccessToken,
                    Platform = create.PlatformType,
                    AccessToken = create.AccessToken,
                    Info = NewAccountInfo(create.UserName, create.LanguageType),
                };
                account.Info.accountId = account.AccountID;
                Accounts[account.AccountID] = account;
                if (NewAccountTutorial)
                    foreach (string hero in TutorialHeroes)
                        HireHero(account, hero);
                return null;
            };

            // An account in no other tutorial that has not cleared the shop's is told it: the client plays it as it starts
            // (TutorialManager's "Shop", clearing it on its side); its first free summon ends it here (BuyCashShopProduct).
            handlers["/account/retrieve"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                if (string.IsNullOrEmpty(info.CurrentTutorialName) && !info.IsShopTutoCleared)
                    info.CurrentTutorialName = TutorialNames.ShopTutorial;
                return info;
            };
            handlers["/account/isexistusername"] = request => FindAccountByName(request.Read<string>()) != null;

            handlers["/account/changeusername"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                string name = request.Read<string>();
                CheckUserName(name);
                account.Info.name = name;
                return null;
            };

            handlers["/account/getaccountlevel"] = request =>
            {
                long userID = request.Read<long>();
                ServerAccount account = Accounts.Values.FirstOrDefault(a => a.Info.userId == userID);
                if (account == null)
                    throw new Refusal(ServerFailureType.NonexistentAccount);
                return account.Info.level;
            };

            handlers["/account/updatelanguage"] = request =>
            {
                request.RequireAccount().Info.language = request.Read<LanguageType>().ToString();
                return null;
            };

            handlers["/account/resetaccount"] = request =>
            {
                var login = request.Read<LoginRequestInfo>();
                ServerAccount account = FindAccount(login.PlatformType, login.AccessToken);
                if (account == null || account != request.Account)
                    throw new Refusal(ServerFailureType.NonexistentAccount);
                Accounts.Remove(account.AccountID);
                return null;
            };
        }

        private ServerAccount FindAccount(PlatformTypes platform, string accessToken)
        {
            ServerAccount account;
            return Accounts.TryGetValue(platform + ":" + accessToken, out account) ? account : null;
        }

        private ServerAccount FindAccountByName(string name)
        {
            return Accounts.Values.FirstOrDefault(a => string.Equals(a.Info.name, name, StringComparison.OrdinalIgnoreCase));
        }

        // The API key of the account named by the accountid header (else of any account) that signed the token.
        private ServerAccount FindAccountByKey(string accountID, string token)
        {
            ServerAccount account;
            if (accountID != null && Accounts.TryGetValue(accountID, out account))
                return account.ApiKey != null && Verifies(token, account.ApiKey) ? account : null;
            return Accounts.Values.FirstOrDefault(a => a.ApiKey != null && Verifies(token, a.ApiKey));
        }

        private static bool Verifies(string token, string key)
        {
            try
            {
                JWT.JsonWebToken.Decode(token, key, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void CheckUserName(string name)
        {
            if (string.IsNullOrEmpty(name) || !nameVerifier.IsVerified(name))
                throw new Refusal(ServerFailureType.UserNameNotVerified);
            if (FindAccountByName(name) != null)
                throw new Refusal(ServerFailureType.UserNameExists);
        }

        private AccountInfo NewAccountInfo(string name, LanguageType language)
        {
            var info = (AccountInfo)Empty(typeof(AccountInfo));
            info.userId = ++lastUserID;
            info.name = name;
            info.language = language.ToString();
            info.level = 1;
            info.gold = SharedConstants.InitialGoldAmount;
            info.cash = SharedConstants.InitialGemAmount;
            info.ShowSynopsisFlag = true;
            info.stamina_next_supply_time = UTCDateTime.Now.AddMinutes(SharedConstants.StaminaSupplyIntervalMinutes);
            info.stamina = SupplyStamina(info);     // full: the level's max
            info.MercenaryBroker = InnRules.NewMercenaryBroker();   // the broker and the day's offers
            info.PubRequestInfo.NextFreeCommissionTime = UTCDateTime.Now;  // the pub's first list is due at once
            InnRules.BoostTimes(info, BoostWorkType.FloorReinforce);    // no floor reinforce boosted yet
            info.LevelInventory = NewLevelInventory(info.level);
            info.FormationInventory.AddRange(HeroItemSpecs.Formations.Value.Where(x => x.Lv == 1).Select(x => x.UniqueID));    // each formation's first level
            info.invensizeequip = NewAccountInventorySize;
            info.invensizematerial = NewAccountInventorySize;
            info.invenSizeHero = NewAccountInventorySize;
            foreach (BoostWorkType work in new[] { BoostWorkType.Alchemy, BoostWorkType.Cook, BoostWorkType.ItemModify })
                InnRules.BoostTimes(info, work);    // the client reads each work's last two boost times from the start
            info.WeeklyMissionList = WeeklyMissions();     // the week's missions, which the client takes at login
            info.MainQuestInfo.CurrentQuestIndex = FirstMainQuest();       // the main quest due, as the client reads it at login
            // The first scenario stage is open from the start.
            info.UnlockedMaxScenarioDungeonStageName = SpecRows<Inn.Network.API.Definitions.Spec.Battle.Stage.ScenarioDungeonStageSpec>("StageSpec_Scenario").OrderBy(s => s.StageIndex).First().UniqueName;
            info.UnlockedScenarioDungeonStageNames.Add(info.UnlockedMaxScenarioDungeonStageName);
            // No dungeon entered yet: an empty name for each scenario dungeon, the weekly and the guerrilla one.
            foreach (var stage in SpecRows<Inn.Network.API.Definitions.Spec.Battle.Stage.ScenarioDungeonStageSpec>("StageSpec_Scenario"))
                info.RecentlyEnteredScenarioDungeon[stage.DungeonIndex] = string.Empty;
            info.RecentlyEnteredWeeklyDungeon = string.Empty;
            info.RecentlyEnteredGuerrillaDungeon = string.Empty;
            if (NewAccountTutorial)
                StartNewAccountTutorial(info);
            return info;
        }

        // The inn a new player starts with: the first class of each floor type open at the player's level, floors from 1 up in
        // the order of InnManagementSpec_Data.
        private Dictionary<string, LevelInfo> NewLevelInventory(int accountLevel)
        {
            var levels = new Dictionary<string, LevelInfo>();
            foreach (InnManagementSpec spec in InnManagementSpec.GetSortedAll())
            {
                if (spec.Class != 1 || spec.PlayerLevelToAppear > accountLevel)
                    continue;
                var level = new LevelInfo
                {
                    InstanceID = ++lastLevelID,
                    SpecName = CommonCalculator.GetLevelSpecNameFromInnLevelType(spec.FloorLevelType),
                    floor = levels.Count + 1,
                    Level = spec.Class,
                };
                levels[level.InstanceID.ToString()] = level;
            }
            return levels;
        }

        // A new packet object whose lists, dictionaries and packet members are empty rather than null.
        private static object Empty(Type type)
        {
            object value = Activator.CreateInstance(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = field.FieldType;
                if (field.GetValue(value) != null || t == typeof(string))
                    continue;
                if (typeof(IEnumerable).IsAssignableFrom(t) && !t.IsArray && t.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(value, Activator.CreateInstance(t));
                else if (t.IsClass && t.Namespace == type.Namespace && t.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(value, Empty(t));
            }
            return value;
        }
    }
}

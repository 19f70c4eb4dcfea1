// Stand-in for the game server: the mailbox (/mailbox/...), the goods a mail or a reward gives, and the spec tables
// these handlers read.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Serialize;
using gartaVel.Engine.Time;
using Inn.Client.Network.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    /// <summary>A mail in an account's mailbox: what the client lists and what running its action gives.</summary>
    public class ServerMail
    {
        public MailInfoViewOnly View;
        public MailActionTypes Action;

        /// <summary>IssueMoneyResult, IssueMiscItemResult, ItemInfo[] or HeroInfo[]; for a friend request the sender's user ID.</summary>
        public object Content;
    }

    public partial class ServerAccount
    {
        public List<ServerMail> Mails = new List<ServerMail>();
    }

    /// <summary>The spec tables as the client reads them (Resources/&lt;table&gt;.json), loaded once.</summary>
    public static class MailAndQuestSpecs
    {
        private static readonly Dictionary<string, object> tables = new Dictionary<string, object>();

        public static List<T> All<T>(string table) where T : new()
        {
            lock (tables)
            {
                object list;
                if (!tables.TryGetValue(table, out list))
                    tables[table] = list = new SpecLoader<T>(table, true).GetAllSpecList() ?? new List<T>();
                return (List<T>)list;
            }
        }

        public static ItemGenBaseSpec Item(int baseItemIndex)
        {
            return All<ItemGenBaseSpec>("ItemGenSpec_BaseItem").FirstOrDefault(s => s.UniqueIndex == baseItemIndex);
        }
    }

    public partial class Server
    {
        // Mail types (MailTemplate.json): a friend request, the friendship points a friend sent, the attendance reward.
        public const string FriendRequestMail = "FriendRequest";
        public const string FriendShipPointMail = "FriendShipPoint";
        public const string AttendRewardMail = "AttendReward";
        // A reward of an item or a hero comes in a mail of its type with this suffix: a mail of the item mailbox, whose
        // window shows one at a time, so that "take all" (the gift mails) leaves it.
        public const string ItemMailSuffix = "Item";

        private const int MailKeepDays = 30;
        private long lastMailID;

        private void RegisterMailHandlers()
        {
            handlers["/mailbox/getall"] = request => LiveMails(request.RequireAccount()).Select(m => m.View).ToList();

            // Each mail's action runs and the mail goes; a mail that would be refused stops the run before any runs.
            handlers["/mailbox/runaction"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                List<ServerMail> mails = FindMails(account, request.Read<long[]>());
                foreach (ServerMail mail in mails)
                {
                    if (mail.Action == MailActionTypes.FriendRequest)
                        CheckFriendRequest(account, (long)mail.Content);
                    else if (mail.Action == MailActionTypes.IssueMiscItemAction && MailAndQuestSpecs.Item(((IssueMiscItemResult)mail.Content).BaseItemIndex) == null)
                        throw new Refusal(ServerFailureType.ItemWrongSpec);
                }
                var results = new List<MailActionResult>();
                foreach (ServerMail mail in mails)
                {
                    results.Add(new MailActionResult
                    {
                        ActionType = mail.Action,
                        MailID = mail.View.ID,
                        Result = JsonSerializer.Deserialize(JsonSerializer.Serialize(RunMail(account, mail))),
                    });
                    account.Mails.Remove(mail);
                }
                return results.ToArray();
            };

            handlers["/mailbox/delete"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                foreach (ServerMail mail in FindMails(account, request.Read<long[]>()))
                    account.Mails.Remove(mail);
                return null;
            };
        }

        private static IEnumerable<ServerMail> LiveMails(ServerAccount account)
        {
            UTCDateTime now = UTCDateTime.Now;
            account.Mails.RemoveAll(m => m.View.ExpireTime <= now);
            return account.Mails;
        }

        private static List<ServerMail> FindMails(ServerAccount account, long[] mailIDs)
        {
            if (mailIDs == null || mailIDs.Length == 0)
                throw new Refusal(ServerFailureType.InvalidMailAction);
            var live = LiveMails(account).ToList();
            var mails = mailIDs.Distinct().Select(id => live.FirstOrDefault(m => m.View.ID == id)).ToList();
            if (mails.Contains(null))
                throw new Refusal(ServerFailureType.InvalidMailAction, "no such mail");
            return mails;
        }

        private object RunMail(ServerAccount account, ServerMail mail)
        {
            switch (mail.Action)
            {
                case MailActionTypes.IssueMoney:
                    var money = (IssueMoneyResult)mail.Content;
                    GiveMoney(account, money.MoneyType, money.Count);
                    return money;
                case MailActionTypes.IssueMiscItemAction:
                    var misc = (IssueMiscItemResult)mail.Content;
                    GiveItem(account, misc.BaseItemIndex, misc.Count);
                    return misc;
                case MailActionTypes.IssueEquipmentItemAction:
                    foreach (ItemInfo item in (ItemInfo[])mail.Content)
                        account.Info.EquipItemInventory[item.Id.ToString()] = item;
                    return mail.Content;
                case MailActionTypes.IssueHeroAction:
                    foreach (HeroInfo hero in (HeroInfo[])mail.Content)
                        account.Info.HeroInventory[hero.InstanceID.ToString()] = hero;
                    return mail.Content;
                case MailActionTypes.FriendRequest:
                    return AcceptFriendRequest(account, (long)mail.Content);
                default:
                    throw new Refusal(ServerFailureType.InvalidMailAction);
            }
        }

        /// <summary>Puts a mail into the account's mailbox.</summary>
        public ServerMail SendMail(ServerAccount to, string mailType, string senderName, MailActionTypes action, object content,
            Dictionary<string, string> parameters)
        {
            UTCDateTime now = UTCDateTime.Now;
            var mail = new ServerMail
            {
                View = new MailInfoViewOnly
                {
                    ID = ++lastMailID,
                    SenderName = senderName ?? string.Empty,
                    MailType = mailType,
                    SendTime = now,
                    ExpireTime = now.AddDays(MailKeepDays),
                    Parameters = parameters ?? new Dictionary<string, string>(),
                },
                Action = action,
                Content = content,
            };
            to.Mails.Add(mail);
            return mail;
        }

        /// <summary>A system mail giving that reward: money, an item of that kind, or a hero of that grade.</summary>
        private void SendRewardMail(ServerAccount to, string mailType, CostType type, int count, ItemSubCategory itemKind, Rarity rarity,
            HeroGrade heroGrade)
        {
            MoneyTypes? money = MoneyOf(type);
            if (money != null)
            {
                SendMail(to, mailType, null, MailActionTypes.IssueMoney, new IssueMoneyResult { MoneyType = money.Value, Count = count },
                    new Dictionary<string, string> { { "money_type", money.Value.ToString() }, { "count", count.ToString() } });
                return;
            }
            if (type == CostType.Hero)
            {
                HeroSpec hero = MailAndQuestSpecs.All<HeroSpec>("HeroSpec_Data").FirstOrDefault(h => h.ActorType == ActorType.Hero && h.Grade == heroGrade);
                if (hero == null)
                    throw new Refusal(ServerFailureType.NoSpec, "no hero of grade " + heroGrade);
                SendMail(to, mailType + ItemMailSuffix, null, MailActionTypes.IssueHeroAction, new[] { NewHero(to, hero.UniqueName) },
                    new Dictionary<string, string> { { "hero_unique_name", hero.UniqueName } });
                return;
            }
            ItemGenBaseSpec item = MailAndQuestSpecs.All<ItemGenBaseSpec>("ItemGenSpec_BaseItem")
                .FirstOrDefault(s => s.ItemSubCategory == itemKind && s.Rarity == rarity);
            if (item == null)
                throw new Refusal(ServerFailureType.NoSpec, "no item " + itemKind + " " + rarity);
            var parameters = new Dictionary<string, string> { { "baseitemindex", item.UniqueIndex.ToString() }, { "count", count.ToString() } };
            if (IsEquipment(item))
                SendMail(to, mailType + ItemMailSuffix, null, MailActionTypes.IssueEquipmentItemAction,
                    Enumerable.Range(0, Math.Max(1, count)).Select(i => NewItem(to, item.UniqueIndex, 1)).ToArray(), parameters);
            else
                SendMail(to, mailType + ItemMailSuffix, null, MailActionTypes.IssueMiscItemAction,
                    new IssueMiscItemResult { BaseItemIndex = item.UniqueIndex, Count = count }, parameters);
        }

        #region goods

        private static MoneyTypes? MoneyOf(CostType type)
        {
            switch (type)
            {
                case CostType.Gold: return MoneyTypes.Gold;
                case CostType.Gem: return MoneyTypes.Gem;
                case CostType.Mileage: return MoneyTypes.Mileage;
                case CostType.Stamina: return MoneyTypes.Stamina;
                case CostType.FriendshipPoint: return MoneyTypes.FriendshipPoint;
                default: return null;
            }
        }

        /// <summary>Adds money to the account, counting the missions the client counts for it (AccountData.AddGold ...).</summary>
        public void GiveMoney(ServerAccount account, MoneyTypes type, int count)
        {
            AccountInfo info = account.Info;
            switch (type)
            {
                case MoneyTypes.Gold:
                    info.gold += count;
                    CountMission(account, QuestSpec.MissionTypes.AcquiredGoldAmount, count);
                    break;
                case MoneyTypes.Gem:
                    info.cash += count;
                    break;
                case MoneyTypes.Mileage:
                    info.mileage += count;
                    CountMission(account, QuestSpec.MissionTypes.AcquiredMileageAmount, count);
                    break;
                case MoneyTypes.Stamina:
                    info.stamina += count;
                    break;
                case MoneyTypes.FriendshipPoint:
                    account.Friends.AddFriendShipPoint(count);
                    info.friendshippoint = account.Friends.FriendShipPoint;
                    break;
                default:
                    throw new Refusal(ServerFailureType.InvalidMoneyType);
            }
        }

        private static bool IsEquipment(ItemGenBaseSpec spec)
        {
            return spec.ItemCategory == ItemCategory.Equipment || spec.ItemCategory == ItemCategory.Guardian;
        }

        private static long NewInstanceID(ServerAccount account)
        {
            AccountInfo info = account.Info;
            return info.EquipItemInventory.Values.Select(i => i.Id)
                .Concat(info.MiscItemInventory.Values.Select(i => i.Id))
                .Concat(info.HeroInventory.Values.Select(h => h.InstanceID))
                .DefaultIfEmpty(0).Max() + 1;
        }

        private static ItemInfo NewItem(ServerAccount account, int baseItemIndex, int count)
        {
            return new ItemInfo
            {
                Id = NewInstanceID(account), BaseItemIndex = baseItemIndex, StackCount = count,
                Options = new int[0], OptionValues = new float[0], OptionFixed = new bool[0],
            };
        }

        private static HeroInfo NewHero(ServerAccount account, string uniqueName)
        {
            return new HeroInfo
            {
                UniqueName = uniqueName, CurrentLevel = 1, InstanceID = NewInstanceID(account),
                EquipmentsPacked = new List<ItemInfo>(), HiredTimeStampString = UTCDateTime.Now.ToString(),
            };
        }

        /// <summary>
        /// Puts count of that item into the account's inventory: an equipment item as a new item, else onto the stacks of
        /// that item up to its MaxStack. Gives the item as the client adds it (its ID, the count added).
        /// </summary>
        public ItemInfo GiveItem(ServerAccount account, int baseItemIndex, int count)
        {
            ItemGenBaseSpec spec = MailAndQuestSpecs.Item(baseItemIndex);
            if (spec == null)
                throw new Refusal(ServerFailureType.ItemWrongSpec, "no item " + baseItemIndex);
            if (count <= 0)
                throw new Refusal(ServerFailureType.InvalidOperation, "no count of item " + baseItemIndex);
            if (IsEquipment(spec))
                return GiveEquipment(account, baseItemIndex);
            int maxStack = Math.Max(1, spec.MaxStack);
            ItemInfo first = null;
            int left = count;
            foreach (ItemInfo stack in account.Info.MiscItemInventory.Values.Where(i => i.BaseItemIndex == baseItemIndex))
            {
                int added = Math.Min(left, maxStack - stack.StackCount);
                if (added <= 0)
                    continue;
                stack.StackCount += added;
                left -= added;
                first = first ?? stack;
            }
            while (left > 0)
            {
                ItemInfo stack = NewItem(account, baseItemIndex, Math.Min(left, maxStack));
                account.Info.MiscItemInventory[stack.Id.ToString()] = stack;
                left -= stack.StackCount;
                first = first ?? stack;
            }
            ItemInfo given = NewItem(account, baseItemIndex, count);
            given.Id = first.Id;
            return given;
        }

        public static int MiscItemCount(ServerAccount account, int baseItemIndex)
        {
            return account.Info.MiscItemInventory.Values.Where(i => i.BaseItemIndex == baseItemIndex).Sum(i => i.StackCount);
        }

        /// <summary>Takes count of that item from the account's stacks; refused with NotEnoughMaterial if it has fewer.</summary>
        public static void TakeMiscItem(ServerAccount account, int baseItemIndex, int count)
        {
            if (MiscItemCount(account, baseItemIndex) < count)
                throw new Refusal(ServerFailureType.NotEnoughMaterial, "not enough of item " + baseItemIndex);
            foreach (var stack in account.Info.MiscItemInventory.Where(p => p.Value.BaseItemIndex == baseItemIndex).ToList())
            {
                int taken = Math.Min(count, stack.Value.StackCount);
                stack.Value.StackCount -= taken;
                count -= taken;
                if (stack.Value.StackCount == 0)
                    account.Info.MiscItemInventory.Remove(stack.Key);
            }
        }

        #endregion goods
    }
}

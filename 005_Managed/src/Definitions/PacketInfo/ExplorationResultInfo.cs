/*
 * Payloads for finishing an exploration by id with a gem cost, cancelling one by id, and the
 * result it yields: player and hero exp, exploration points, reward items and a found guerrilla
 * stage name.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class FinishExplorationRequestInfo
    {
        public long ExplorationId;
        public int GemCost;
    }

    public class CancelExplorationRequestInfo
    {
        public long ExplorationId;
    }

    public class ExplorationResultInfo
    {
        public int EarnedPlayerExp;
        public int EarnedHeroExp;
        public int EarnedExplorationPoint;
        public List<ItemInfo> RewardItems;

        public string FoundGuerrillaStageUniqueName;
    }
}

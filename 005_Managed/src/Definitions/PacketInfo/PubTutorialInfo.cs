/*
 * Request naming the finished pub tutorial, and a reply listing reward items and a gem count.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class FinishPubTutorialRequestInfo
    {
        public string TutorialName;
    }

    public class PubTutorialResultInfo
    {
        public List<ItemInfo> RewardItemList;
        public int RewardGemCount;
    }
}

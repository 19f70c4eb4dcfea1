/*
 * Copies a HeroData's progress, equipment, skills, time stamps, ownership and work points into a
 * new HeroInfo packet object.
 */
using System.Linq;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public static class HeroInfoExtensions
    {
        /// <summary>
        /// Equipment is packed slot by slot, and the two time values are turned into strings
        /// through TimeManager.ToString. Reinforce level and point are read from the ReinforceLevel
        /// object.
        /// </summary>
        public static HeroInfo ToHeroInfo(this global::HeroData heroData)
        {
            return new HeroInfo
            {
                CurrentExp = heroData.CurrentExp,

                CurrentLevel = heroData.CurrentLevel,

                InstanceID = heroData.InstanceID,

                EquipmentsPacked = heroData.Equipments
                    .Select(r =>
                    {
                        // An empty equipment slot stays null in the list, so slot positions still
                        // match the source after packing.
                        if (r == null)
                        {
                            return null;
                        }

                        return r.Pack();
                    })
                    .ToList(),

                HeroSkill = heroData.HeroSkill.GenSkillInfo(),

                HiredTimeStampString = global::TimeManager.ToString(heroData.HiredTimeStamp),

                ReinfoceLevel = heroData.ReinforceLevel.Level,

                ReinfocePoint = heroData.ReinforceLevel.Point,

                IsHiredNotiSeen = heroData.IsHired,

                LastDungeonTimeString = global::TimeManager.ToString(heroData.LastDungeonTime),

                OwnerPartyID = heroData.OwnerPartyID,

                PinIndex = heroData.PinIndex,

                UniqueName = heroData.HeroSpec.UniqueName,
                ExplorationPoint = heroData.ExplorationPoint,
                BlacksmithPoint = heroData.BlacksmithPoint,
                CookPoint = heroData.CookPoint,
                AlchemyPoint = heroData.AlchemyPoint,
                BuildPoint = heroData.BuildPoint,
            };
        }
    }
}

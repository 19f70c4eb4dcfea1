/*
 * One mercenary broker job: titles and speech, a frequency, a hero grade, and two condition types,
 * each with a float value. Its rewards are honor points, gold, gems, stamina, one item and a bonus
 * factor.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class MercenaryBrokerSpec
    {
        public int UniqueID;
        public string UITitleName;
        public string UIClientName;
        public string UIClientSpeech;
        public int Frequency;

        public HeroGrade Grade;

        public MercenaryConditionType Condition1;
        public float ConditionValue1;

        public MercenaryConditionType Condition2;
        public float ConditionValue2;

        public int HonorPoint;

        public int Gold;
        public int Gem;
        public int Stamina;

        public int RewardItemId;
        public float BonusFactor;
    }
}

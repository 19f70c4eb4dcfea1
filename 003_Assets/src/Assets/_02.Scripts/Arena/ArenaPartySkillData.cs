/*
 * Per-party skill slot choices, keyed by PartyIndex and stored by ArenaPartySkillDataLocalStorage.
 */
namespace Assets._02.Scripts.Arena
{
    public class ArenaPartySkillData
    {
        public int PartyIndex { get; set; }
        public long[] HeroInstanceIDList { get; set; }

        public int[] SkillSlot1 { get; set; }
        public int[] SkillSlot2 { get; set; }
    }
}

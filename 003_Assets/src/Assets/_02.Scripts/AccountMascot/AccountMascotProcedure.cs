using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;

namespace Assets._02.Scripts.AccountMascot
{
    /// <summary>
    /// The account's mascots: a hero's face (its set and grade) becomes one once the player has hired that hero.
    /// </summary>
    public static class AccountMascotProcedure
    {
        /// <summary>
        /// The hero was hired: its face is unlocked as a mascot (AccountData.AccountMascotUnlockState), if it was not yet
        /// </summary>
        public static void TryUnlockAccountMascot(HeroSpec heroSpec)
        {
            var accountData = GameInstance.Instance.PlayerData.AccountData;
            // An account that never unlocked a mascot may have no map yet, so it is created on
            // first use.
            if (accountData.AccountMascotUnlockState == null)
            {
                accountData.AccountMascotUnlockState = new Dictionary<long, AccountMascotInfo>();
            }

            long key = MascotKey(heroSpec);
            // A later hire of the same set and grade keeps the first entry unchanged.
            if (accountData.AccountMascotUnlockState.ContainsKey(key))
            {
                return;
            }

            accountData.AccountMascotUnlockState[key] = new AccountMascotInfo
            {
                SetID = heroSpec.SetID,
                Grade = heroSpec.Grade
            };
        }

        /// <summary>
        /// The unlocked mascots, each as a hero of its face
        /// </summary>
        public static List<HeroData> GetUnlockedMascots()
        {
            var result = new List<HeroData>();
            var unlockState = GameInstance.Instance.PlayerData.AccountData.AccountMascotUnlockState;
            if (unlockState == null)
            {
                return result;
            }

            var heroSpecs = GameInstance.Instance.HeroSpec.specManager.GetAllSpecList();
            foreach (var mascot in unlockState.Values)
            {
                // Entries whose set and grade match no spec are skipped silently.
                var heroSpec = heroSpecs.Find(x => x.SetID == mascot.SetID && x.Grade == mascot.Grade);
                if (heroSpec != null)
                {
                    // Each result is a dummy hero built from the spec, not a hero the player owns.
                    result.Add(GameInstance.Instance.PlayerData.HeroManager.CreateDummyHeroData(heroSpec, 1));
                }
            }

            return result;
        }

        // a mascot is a set at a grade
        private static long MascotKey(HeroSpec heroSpec)
        {
            // Example: SetID 12 at grade 3 gives 1203. Keys stay distinct only while the grade is
            // below 100; the multiply is done in long.
            return (long)heroSpec.SetID * 100 + (int)heroSpec.Grade;
        }
    }
}

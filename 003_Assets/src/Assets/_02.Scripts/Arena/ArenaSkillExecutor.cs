/*
 * Gates and runs a hero's active skill in an arena battle against that hero's mana gauge. The
 * constructor pairs each hero with its gauge. TryExecuteSkill checks the pairing, the action
 * limit, the mana and a shared busy flag, then starts ExecuteSkill as a coroutine on the dungeon
 * controller. ExecuteSkill keeps the busy flag set while the skill runs, and TryExecuteSkill
 * ignores calls while it is set.
 */
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using System.Linq;

namespace Assets._02.Scripts.Arena
{
    class ArenaSkillExecutor
    {
        ArenaBattleDungeonController dungeonController;

        ArenaPlayerInfo playerInfo;
        List<HeroData> heroes;
        Dictionary<HeroData, ManaGauge> manaGaugeMap;

        bool isSkillUsing;

        public ArenaSkillExecutor(ArenaBattleDungeonController dungeonController, ArenaPlayerInfo playerInfo, List<HeroData> heroes, List<ManaGauge> manaGauges)
        {
            this.dungeonController = dungeonController;

            this.playerInfo = playerInfo;
            this.heroes = heroes;
            this.manaGaugeMap = new Dictionary<HeroData, ManaGauge>();

            for (int i = 0; i < heroes.Count; i++)
            {
                // Each hero gets the first gauge whose TargetHero is that hero; heroes without a
                // gauge are left out and later hit the error branch, and a hero listed twice makes
                // Add throw.
                var manaGauge = manaGauges.FirstOrDefault(x => x.TargetHero == heroes[i]);

                if (manaGauge != null)
                    manaGaugeMap.Add(heroes[i], manaGauge);
            }
        }

        public void TryExecuteSkill(HeroData hero)
        {
            ManaGauge manaGauge;

            if (!manaGaugeMap.TryGetValue(hero, out manaGauge))
            {
                DebugLath.LogError("No such hero on PVP Skill Excutor : " + hero.Actor.name);
                return;
            }

            // A hero whose actor currently has Skill limited cannot start a skill, even with
            // enough mana.
            if (hero.Actor.Is(LimitedAction.Skill))
                return;

            if (manaGauge.HasEnoughMana(hero.ActiveSkillController.GetRequiredManaCount()) && !isSkillUsing)
                dungeonController.StartCoroutine(ExecuteSkill(hero, manaGauge));
        }

        IEnumerator ExecuteSkill(HeroData hero, ManaGauge manaGauge)
        {
            // One frame passes before the busy flag is set, so the flag becomes true a frame after
            // the coroutine starts.
            yield return null;

            isSkillUsing = true;

            if (hero.Actor.Status.IsActiveSkillUsable)
            {
                hero.ActiveSkillController.UseSkill();
                // Mana is spent only after UseSkill and only when the status allows the skill; if
                // IsActiveSkillUsable is false, the coroutine ends having spent nothing.
                manaGauge.UseMana(hero.ActiveSkillController.GetRequiredManaCount());

                // Checks each frame and keeps isSkillUsing true until the actor leaves its
                // active-skill state.
                while (hero.Actor.Status.IsUsingActiveSkill)
                    yield return null;
            }

            isSkillUsing = false;
            yield return null;
        }
    }
}

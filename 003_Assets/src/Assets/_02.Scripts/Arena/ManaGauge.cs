/*
 * Keeps one hero's mana between zero and that hero's max mana. Init binds the hero and empties the
 * gauge, AccumMana adds mana and UseMana spends it. Until Init is called, AccumMana adds nothing.
 */
using UnityEngine;

namespace Assets._02.Scripts.Arena
{
    // The mana an arena enemy hero gathers in battle to use its active skill.
    public class ManaGauge : MonoBehaviour
    {
        public HeroData TargetHero { get; private set; }
        public float CurrentMana { get; private set; }

        public void Init(HeroData targetHero)
        {
            TargetHero = targetHero;
            CurrentMana = 0f;
        }

        public void AccumMana(float value)
        {
            if (TargetHero == null)
                return;

            // Capped at the max: with 90 of 100 and 20 gathered, the gauge holds 100.
            CurrentMana = Mathf.Min(CurrentMana + value, TargetHero.Parameters.MaxMana(false));
        }

        public bool HasEnoughMana(float requiredMana)
        {
            return CurrentMana >= requiredMana;
        }

        public void UseMana(float usedMana)
        {
            CurrentMana = Mathf.Max(0f, CurrentMana - usedMana);
        }
    }
}

/*
 * Same as the equipment icon updater, but shifted by 3 slots. Rune icon i shows the hero's
 * equipment entry i + 3, uses slot type HeroEquipmentSlotTypeInfo[i + 3], and reports slot index i
 * + 3. Indicators, superior marks and selection frames apply across all rune icons.
 */
using System.Collections.Generic;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
    public class UiHeroRuneIconUpdater : MonoBehaviour
    {
        //프리팹에서 설정
        public List<UiHeroEquipmentIcon> Runes;

        public void ShowEquippableItemIndicator(HeroSpec heroSpec)
        {
            for (int index = 0; index < Runes.Count; index++)
            {
                // With two rune icons, index 0 uses slot type entry 3 and index 1 uses entry 4.
                Runes[index].ShowEquippableItemIndicator(SharedConstants.HeroEquipmentSlotTypeInfo[index + 3], heroSpec);
            }
        }

        public void ShowHasSuperiorCandidateMark()
        {
            for (int index = 0; index < Runes.Count; index++)
            {
                Runes[index].ShowHasSuperiorCandidateMark();
            }
        }

        public void UpdateFrom(HeroData heroData)
        {
            if (heroData == null)
            {
                Clear();
                return;
            }
            var heroEquipmentSlotTypeInfo = SharedConstants.HeroEquipmentSlotTypeInfo;
            // Only indexes below the rune icon count are written, each reading hero entry i + 3.
            // For example, i = 1 reads entry 4.
            for (int i = 0; i < heroData.Equipments.Count; ++i)
            {
                if (Runes.Count > i)
                    Runes[i].UpdateFrom(heroData.Equipments[i + 3], heroEquipmentSlotTypeInfo[i + 3], i + 3);
            }
        }

        public void Clear()
        {
            foreach (UiHeroEquipmentIcon equip in Runes)
            {
                equip.Clear();
            }
        }

        public void ShowSelectedFrame(int index)
        {
            // Does not clear the other rune frames; call ClearSelctedFrame first for a single
            // selection.
            Runes[index].IconHandler.CheckControl.SetChecked(true);
        }

        public void ClearSelctedFrame()
        {
            foreach (UiHeroEquipmentIcon equip in Runes)
            {
                equip.IconHandler.CheckControl.SetChecked(false);
            }
        }
    }
}

/*
 * Shows a hero's equipment on a prefab-assigned list of icons, index for index. Icon i shows the
 * hero's equipment entry i with slot type HeroEquipmentSlotTypeInfo[i]. Other methods apply
 * indicators, superior marks or selection frames across every icon.
 */
using System.Collections.Generic;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
    public class UiHeroEquipmentIconUpdater : MonoBehaviour
    {
        //프리팹에서 설정
        public List<UiHeroEquipmentIcon> Equipments;

        public void ShowEquippableItemIndicator(HeroSpec heroSpec)
        {
            for (int index = 0; index < Equipments.Count; index++)
            {
                // Assumes HeroEquipmentSlotTypeInfo has at least as many entries as there are
                // icons.
                Equipments[index].ShowEquippableItemIndicator(SharedConstants.HeroEquipmentSlotTypeInfo[index], heroSpec);
            }
        }

        public void ShowHasSuperiorCandidateMark()
        {
            for (int index = 0; index < Equipments.Count; index++)
            {
                Equipments[index].ShowHasSuperiorCandidateMark();
            }
        }

        public void UpdateFrom(HeroData heroData)
        {
            // A null hero clears every icon instead of updating.
            if (heroData == null)
            {
                Clear();
                return;
            }

            var heroEquipmentSlotTypeInfo = SharedConstants.HeroEquipmentSlotTypeInfo;
            // If the hero has more entries than icons, the extras are skipped. If it has fewer,
            // the remaining icons keep whatever they showed before.
            for (int i = 0; i < heroData.Equipments.Count; ++i)
            {
                if (Equipments.Count > i)
                    Equipments[i].UpdateFrom(heroData.Equipments[i], heroEquipmentSlotTypeInfo[i], i);
            }
        }

        public void Clear()
        {
            foreach (UiHeroEquipmentIcon equip in Equipments)
            {
                equip.Clear();
            }
        }

        public void ShowSelectedFrame(int index)
        {
            // Does not uncheck the other icons; call ClearSelctedFrame first to keep a single
            // frame checked.
            Equipments[index].IconHandler.CheckControl.SetChecked(true);
        }

        public void ClearSelctedFrame()
        {
            foreach (UiHeroEquipmentIcon equip in Equipments)
            {
                equip.IconHandler.CheckControl.SetChecked(false);
            }
        }
    }
}

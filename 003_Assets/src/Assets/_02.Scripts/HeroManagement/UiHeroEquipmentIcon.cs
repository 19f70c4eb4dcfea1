/*
 * Wraps a standard icon created under this GameObject in Awake and re-raises its clicks as Clicked
 * with this component and the long-press flag, so listeners can read SlotIndex and IconHandler.
 * UpdateFrom stores the slot type and index, then shows the item or a slot-specific empty
 * background.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
    /// <summary>
    /// 영웅 장비 아이콘
    /// </summary>
    public class UiHeroEquipmentIcon : MonoBehaviour
    {
        public event UiHeroEquipmentIconDelegate Clicked;

        public StandardIconHandler IconHandler;
        /// <summary>
        /// Set only by UpdateFrom, and 0 until then.
        /// </summary>
        public int SlotIndex { get; private set; }

        private ItemSlotType IconSlotType = ItemSlotType.None;

        public void ShowHasSuperiorCandidateMark()
        {
            IconHandler.EquipmentIconControl.HasSuperiorMark.EnableMark();
        }

        void Awake()
        {
            IconHandler = StandardIconHandler.CreateIconObjectUnder(gameObject);
            if (IconHandler != null)
            {
                // Clicks are still raised when the slot holds no item, so empty slots can be
                // tapped.
                IconHandler.SetClickableEvenWithNullData();
                IconHandler.SetClickHandler(OnClicked);
                IconHandler.CheckControl.SetCheckType(StandardIconCheckType.Dot);
                IconHandler.EquipmentIconControl.HideEquippedFlag();
            }
        }

        void OnClicked(StandardIconHandler iconHandler, bool isLongPress)
        {
            if (Clicked != null)
            {
                Clicked(this, isLongPress);
            }
        }

        public void Clear()
        {
            if (IconHandler != null)
            {
                IconHandler.ClearAndShowBaseBackgroundImage();
            }
        }
        
        public void UpdateFrom(
            ItemInstance itemInstance,
            ItemSlotType slotType
            , int slotIndex)
        {
            IconSlotType = slotType;

            if (IconHandler != null)
            {
                IconHandler.UpdateFrom(itemInstance);

                // An empty slot shows a background chosen by its slot type.
                if (itemInstance == null)
                {
                    IconHandler.EquipmentIconControl.SetEmptyEquipmentBackground(slotType);
                }
            }

            SlotIndex = slotIndex;
        }

        /// <summary>
        /// 착용 가능한 아이템 표시
        /// </summary>
        /// <param name="slotType">장비 슬롯 타입</param>
        /// <param name="heroSpec">영웅 스펙 정보</param>
        public void ShowEquippableItemIndicator(ItemSlotType slotType, HeroSpec heroSpec)
        {
            IconHandler.EquipmentIconControl.EquippableIndicator.ShowEquippableItemIndicator(slotType, heroSpec);
        }
    }
}

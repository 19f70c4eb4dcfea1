/*
 * Compares an equipped item a (left) with a candidate b (right) and colours the right side's stat
 * values green where b is higher and red where it is lower. UpdateForm resets the panel, collects
 * the option stat types both items share, shows each item or its empty label, then applies the
 * colours. Colours are set only when both items exist; otherwise every right-side value stays
 * white.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
    /// <summary>
    /// 장비 비교 UI
    /// </summary>
    public class UiEquipmentCompare : MonoBehaviour
    {
        public UILabel TitleLabel;
        public GameObject LeftContents;    // 기존 상태
        public UILabel LeftEmptyLabel;          // 기존 상태가 비었을 때 보여줄 라벨
        public UIEquipmentStat leftEquipment;       
        public GameObject RightContents;   // 신규 아이템
        public UILabel RightEmptyLabel;         // 신규 상태가 비었을 때 보여줄 라벨
        public UIEquipmentStat rightEquipment;

        /// <summary>
        /// Colour restored to every right-side value before each comparison.
        /// </summary>
        private Color defaultStatColor = Color.white;
        private static Color increaseStatColor = new Color(50.0f / 255.0f, 1.0f, 0.0f, 1.0f);
        private static Color decreaseStatColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);

        /// <summary>
        /// 초기화
        /// </summary>
        public void Initialize()
        {
            TitleLabel.text = ConstString.UI_HeroDetail_EquipItem;

            leftEquipment.Initialize();
            leftEquipment.HideEquippedStatus();
            rightEquipment.Initialize();
            ClearDeltaIndicator();

            LeftEmptyLabel.text = ConstString.UI_HeroDetail_EquippedItemNull;
            RightEmptyLabel.text = ConstString.UI_HeroDetail_EquipmentSelectionNull;
        }

        /// <summary>
        /// UI를 업데이트
        /// </summary>
        /// <param name="a">장비 a</param>
        /// <param name="b">장비 b</param>
        public void UpdateForm(ItemInstance a, ItemInstance b)
        {
            // Each update starts from a full reset, so the titles, empty labels and colours from a
            // previous comparison do not carry over.
            Initialize();
            var overlappedOptionTypes = FindOverlappedOptions(a, b);

            if (a != null)
            {
                // 왼쪽 것을 활성화해서 보여줌        
                LeftContents.SetActive(true);
                LeftEmptyLabel.gameObject.SetActive(false);
                leftEquipment.UpdateFrom(a);
            }
            else
            {
                LeftContents.SetActive(false);
                LeftEmptyLabel.gameObject.SetActive(true);
            }

            if (b != null)
            {
                // new 아이템이 null이 아님. 오른쪽 것을 활성화해서 보여줌
                RightContents.SetActive(true);
                RightEmptyLabel.gameObject.SetActive(false);
                rightEquipment.UpdateFrom(b);
            }
            else
            {
                // new 아이템 슬롯이 비어 있을 경우 UI에서 안보여주는 처리
                RightContents.SetActive(false);
                RightEmptyLabel.gameObject.SetActive(true);
            }

            SetDeltaIndicator(a, b, overlappedOptionTypes);
        }

        /// <summary>
        /// 증가/감소 표시 해제
        /// </summary>
        private void ClearDeltaIndicator()
        {
            // Only the right-side values are ever recoloured, so only they are reset.
            for (int i = 0; i < rightEquipment.StatValueList.Length; ++i)
            {
                rightEquipment.StatValueList[i].color = defaultStatColor;
            }
        }

        /// <summary>
        /// 증감 표시
        /// </summary>
        /// <param name="a">장비 a</param>
        /// <param name="b">장비 b</param>
        /// <param name="overlappedOptionTypes">겹치는 옵션 타입</param>
        private void SetDeltaIndicator(ItemInstance a, ItemInstance b, ParamType[] overlappedOptionTypes)
        {
            // The main value occupies StatValueList[0]. It is compared only when both items share
            // a main value type, and equal values stay white.
            int optionIndexOffset = 0;
            ClearDeltaIndicator();

            // 메인 옵션 체크
            if (a != null && b != null)
            {
                if (a.BaseSpec.MainValueType == b.BaseSpec.MainValueType)
                {
                    // 메인 스탯이 동일
                    if (a.MainValue < b.MainValue)
                    {
                        rightEquipment.StatValueList[optionIndexOffset++].color = increaseStatColor;
                    }
                    else if (a.MainValue > b.MainValue)
                    {
                        rightEquipment.StatValueList[optionIndexOffset++].color = decreaseStatColor;
                    }
                }

                // 겹치는 옵션을 돌면서 스탯 체크
                for (int i = 0; i < overlappedOptionTypes.Length; ++i)
                {
                    var optionParamType = overlappedOptionTypes[i];
                    // Each call returns the first option on that item whose target stat is the
                    // shared type.
                    var aIndex = a.GetOptionIndexByParamType(optionParamType );
                    var bIndex = b.GetOptionIndexByParamType(optionParamType);
                    var aValue = a.OptionValues[aIndex];
                    var bValue = b.OptionValues[bIndex];

                    // 겹치는 옵션의 갯수만큼 순환하며 확인
                    if (aValue < bValue)
                    {
                        // An option's value label sits one slot after its option index, past the
                        // main value at entry 0. For example, option index 1 colours entry 2.
                        rightEquipment.StatValueList[bIndex + 1].color = increaseStatColor;
                    }
                    else if (aValue > bValue)
                    {
                        rightEquipment.StatValueList[bIndex + 1].color = decreaseStatColor;
                    }
                }
            }
        }

        
        /// <summary>
        /// 겹치는 옵션을 찾고
        /// </summary>
        /// <param name="a">장비 a</param>
        /// <param name="b">장비 b</param>
        /// <returns>옵션 타입 리턴</returns>
        private ParamType[] FindOverlappedOptions(ItemInstance a, ItemInstance b)
        {
            // Pairs every non-None option of a with every non-None option of b and records the
            // shared stat type for each matching pair. A type that matches more than one pair
            // appears more than once. The result is empty when either item is null.
            List<ParamType> overlappedBothOptionTypes = new List<ParamType>();

            if (a != null && b != null)
            {
                for (int i = 0; i < a.Options.Length; ++i)
                {
                    // Option.None이 아니면
                    if (a.Options[i] != ItemGenOption.None)
                    {
                        // 옵션 스펙을 가져옴
                        var aOptionSpec = GameInstance.Instance.ItemGenSpec.OptionMap[a.Options[i]];
                        for (int j = 0; j < b.Options.Length; ++j)
                        {
                            // Option.None이 아니면
                            if (b.Options[j] != ItemGenOption.None)
                            {
                                // 옵션 스펙을 가져옴
                                var bOptionSpec = GameInstance.Instance.ItemGenSpec.OptionMap[b.Options[j]];
                                if (aOptionSpec.TargetParam == bOptionSpec.TargetParam)
                                {
                                    overlappedBothOptionTypes.Add(aOptionSpec.TargetParam);
                                }
                            }
                        }
                    }
                }
            }

            return overlappedBothOptionTypes.ToArray();
        }
    }
}

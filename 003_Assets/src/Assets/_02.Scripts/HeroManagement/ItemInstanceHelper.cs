using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
    /// <summary>
    /// 아이템에 대한 헬퍼 클래스
    /// </summary>
    public static class ItemInstanceHelper
    {
        /// <summary>
        /// 옵션 중 특정 스탯 타입을 대상으로 하는 옵션의 인덱스를 찾는 함수.
        /// </summary>
        /// <param name="item">아이템</param>
        /// <param name="paramType">매개변수</param>
        /// <returns>옵션 인덱스 반환. 없으면 -1 리턴</returns>
        public static int GetOptionIndexByParamType(this ItemInstance item, ParamType paramType)
        {
            // Returns the first option whose spec targets paramType, so a later duplicate is never
            // returned. Every option, None included, is looked up in OptionMap.
            var options = item.Options;
            for (int i = 0; i < options.Length; i++)
            {
                var spec = GameInstance.Instance.ItemGenSpec.OptionMap[options[i]];
                if (spec.TargetParam == paramType)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}

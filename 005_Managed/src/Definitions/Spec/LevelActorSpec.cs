using System;
using System.Diagnostics;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// The debugger shows UniqueName for each level actor.
    /// </summary>
    [DebuggerDisplay("LevelActorSpec({UniqueName})")]
    public class LevelActorSpec
    {
        public string                       UniqueName;                          //	자연어 표기 ( 업무적 내용을 포함하지 않아야 함 )
        public LevelType                    Type;
        public LevelActorGroupType          LevelCategory;
        // 기본 리소스
        public string                       AssetName;                           //	사용할 프리팹 리소스 이름
        public string                       NpcActorName;                        //	저장할 때 함께 만들어지는 NPC 이름
        public string                       UiName;
        public int                          Width;
        public int                          MaxPeopleCount;

        // 사운드 리소스
        public string                       SoundMain;
        /// <summary>
        /// SoundNames starts null. Nothing here keeps SoundCount equal to SoundNames.Length, so
        /// check both before indexing.
        /// </summary>
        public string[]                     SoundNames;
        public int                          SoundCount;

        //  기능 리스트
        public List<LevelFeatureType>       FeatureTypes                        = new List<LevelFeatureType>();

        // 클립 이름 그리고 옵션 정보
        public Dictionary<string, LevelClipSpec> ClipData                       = new Dictionary<string, LevelClipSpec>();

    }
}

using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Stage.Section
{
    //-----------------------------------------------------------
    // 스테이지 섹션 스펙
    //-----------------------------------------------------------
    public class StageSectionSpec
    {
        public string UniqueName;               // Unique Name
        public string LevelActorName;           // Level Actor Name

        public string ActorName1;               // actor name
        public string ActorName2;               // actor name
        public string ActorName3;               // actor name
        public string ActorName4;               // actor name
        public string ActorName5;               // actor name

        /// <summary>
        /// Starts as an empty list while the numbered ActorName fields start null; nothing here
        /// fills it from them.
        /// </summary>
        public List<string> ActorNames = new List<string>();
    }
}

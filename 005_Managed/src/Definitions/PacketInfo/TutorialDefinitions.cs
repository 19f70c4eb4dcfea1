using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// 튜토리얼 이름을 한 곳에 모아놓는다.
    /// TutorialDefinitions.cs는 각 PacketInfo보다 먼저 선언돼야해서 여기에 분리시켜놓았다.
    /// </summary>
    public static class TutorialNames
    {
        /// <summary>
        /// These are const, so assemblies that use them embed the string. Changing a value needs
        /// every user rebuilt.
        /// </summary>
        public const string IntroTutorial = "Tutorial1";
        public const string PortalTutorial = "Tutorial2";
        public const string ScenarioDungeonTutorial = "Tutorial3";
        public const string PubTutorial = "Tutorial4";
        public const string ExplorationTutorial = "Exploration";
        public const string HeroReturnTutorial = "HeroReturn";
        public const string HonorShopTutorial = "HonorShop";
        public const string ShopTutorial = "Shop";

        /// <summary>
        /// A LevelType with no entry has no new-floor tutorial name. The indexer throws
        /// KeyNotFoundException for it, while TryGetValue returns false.
        /// </summary>
        public static Dictionary<LevelType, string> NewFloorTutorialNames =
            new Dictionary<LevelType, string>
            {
                {LevelType.Restaurant, "Tutorial_RestaurantRoom"},
                {LevelType.Shop, "Tutorial_Shop"},
                {LevelType.TrainingRoom, "Tutorial_TrainingRoom"},
                {LevelType.Blacksmith, "Tutorial_Blacksmith"},
                {LevelType.Bedroom, "Tutorial_Bedroom"},
            };
    }

    /// <summary>
    /// 위의 클래스가 해당 파일 내에서 가장 먼저 선언돼야 해서 다른 튜토리얼 관련 PacketInfo들은 여기에 선언해놓는다.
    /// </summary>
    public class NewTutorialInfo
    {
        /// <summary>
        /// The tutorial name is carried as a plain string, matching the TutorialNames values.
        /// </summary>
        public string TutorialName;
    }

    public class FinishTutorialRequestInfo
    {
        public string TutorialName;
    }
}

namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// Feature flags for one level actor, keyed by name the same way as LevelAnimSpec.
    /// </summary>
    public class LevelActorFeatureSpec
    {
        public string   LevelActorName;
        public bool     FeatureDoor;
        public bool     FeatureSit;
        public bool     FeatureSleepL;              // left normal sleep 
        public bool     FeatureSleepR;              // right normal sleep
        public bool     GenuineFusion;              // genuine sleep fusion
        public bool     Fusion;                     // left fusion
        public bool     FusionL;
        public bool     FusionR;
        public bool     Portal;
    }
}

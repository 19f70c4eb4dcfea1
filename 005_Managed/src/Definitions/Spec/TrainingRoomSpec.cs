/*
 * Per training room level: trainee cap, training experience, running time, and gold and stamina
 * costs.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class TrainingRoomSpec
    {
        public int TrainingRoomLevel;
        public int MaxTraineeCount;
        public int TrainingExp;
        public int RunningTimeSec;
        public int RequireGold;
        public int RequireStamina;
    }
}

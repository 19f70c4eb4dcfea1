/*
 * Builds a table from training room level to spec row at construction, through a helper that reads
 * every row once, and answers lookups by level.
 */
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;

namespace Inn.Base.Common.Spec
{
    public class TrainingRoomSpecManager
    {
        private Dictionary<int, TrainingRoomSpec> levelToSpec = new Dictionary<int, TrainingRoomSpec>();

        public TrainingRoomSpecManager(ISpecLoader<TrainingRoomSpec> dataSpecLoader)
        {
            InitTrainingRoomDataSpecs(dataSpecLoader);
        }

        private void InitTrainingRoomDataSpecs(ISpecLoader<TrainingRoomSpec> specLoader)
        {
            var trainingRoomSpecs = specLoader.GetAllSpecList();
            foreach (var spec in trainingRoomSpecs)
            {
                // A duplicated level makes Add throw and stops construction.
                levelToSpec.Add(spec.TrainingRoomLevel, spec);
            }
        }

        public TrainingRoomSpec GetSpec(int level)
        {
            // A level without a row throws KeyNotFoundException.
            return levelToSpec[level];
        }
    }
}

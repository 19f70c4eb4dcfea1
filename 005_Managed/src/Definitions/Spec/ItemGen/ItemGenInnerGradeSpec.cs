/*
 * Per inner grade: a base frequency, a main value factor and five further frequencies, one for
 * each catalyst grade from 1 to 5.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec.ItemGen
{
    public class ItemGenInnerGradeSpec
    {
        public ItemInnerGrade InnerGrade;
        public int Frequency;
        public float MainValueFactor;

        public int FrequencyByCatalystGrade1;
        public int FrequencyByCatalystGrade2;
        public int FrequencyByCatalystGrade3;
        public int FrequencyByCatalystGrade4;
        public int FrequencyByCatalystGrade5;
    }
}

/*
 * Experience for a level and hero grade, held as a long.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class LevelUpSpec
    {
        public int          Level;
        public HeroGrade    Grade;
        public long         Exp;
    }

}

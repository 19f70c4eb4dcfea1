/*
 * One entry holding a single swear word string.
 */
namespace Inn.Network.API.Definitions.Spec
{
    public class SwearWordSpec
    {
        public string Word;
    }
}

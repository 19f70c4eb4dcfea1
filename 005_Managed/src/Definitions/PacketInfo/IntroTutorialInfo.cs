/*
 * Result of the intro tutorial, carrying only a new tutorial name.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class IntroTutorialResultInfo
    {
        public string NewTutorialName;
    }
}

/*
 * Request naming the finished portal tutorial, and a reply carrying a new tutorial name.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class FinishPortalTutorialRequestInfo
    {
        public string TutorialName;
    }

    public class PortalTutorialResultInfo
    {
        public string NewTutorialName;
    }
}

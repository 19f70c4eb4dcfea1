/*
 * Client calls that tell the server a tutorial is finished. Each method sends its tutorial name to
 * its own /tutorial/finish route, using a request type for that kind of tutorial, and passes the
 * typed result to the caller's callback.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services
{
    public class Tutorial
    {
        /// <summary>
        /// Taken from the RawClient once in the constructor; every call goes through it.
        /// </summary>
        private RawClientRequestHelper client;

        public Tutorial(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void FinishIntroTutorial(string tutorialName, CallbackDelegate<IntroTutorialResultInfo> callback)
        {
            client.RequestWithLoading("/tutorial/finishintro", new FinishTutorialRequestInfo { TutorialName = tutorialName }, callback);
        }

        public void FinishPortalTutorial(string tutorialName, CallbackDelegate<PortalTutorialResultInfo> callback)
        {
            client.RequestWithLoading("/tutorial/finishportal", new FinishPortalTutorialRequestInfo { TutorialName = tutorialName }, callback);
        }

        public void FinishScenarioDungeonTutorial(CallbackDelegate<ScenarioDungeonTutorialResultInfo> callback)
        {
            // No name is passed in; the request always carries
            // TutorialNames.ScenarioDungeonTutorial.
            client.RequestWithLoading("/tutorial/finishscenariodungeon", new FinishScenarioDungeonTutorialRequestInfo { TutorialName = TutorialNames.ScenarioDungeonTutorial }, callback);
        }

        public void FinishPubTutorial(string tutorialName, CallbackDelegate<PubTutorialResultInfo> callback)
        {
            client.RequestWithLoading("/tutorial/finishpub", new FinishPubTutorialRequestInfo { TutorialName = tutorialName }, callback);
        }
    }
}

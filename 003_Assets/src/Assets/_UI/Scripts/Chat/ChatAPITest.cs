/*
 * Sends two echo requests to a local chat server when the scene starts and checks the replies with
 * NUnit assertions inside the callbacks. The failover handler returns Quit for every failure, so a
 * failed request is not retried.
 */
using Assets._02.Scripts.Chat;
using ChatServer.Client;
using ChatServer.Client.Base.RawClients;
using ChatServer.Definition.Packet;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using UnityEngine;

public class ChatAPITest : MonoBehaviour {

	void Start() {
		var defaultChannel = GameInstance.Instance.GlobalObjects.ChatDefaultChannel;
		var longPollingChannel = GameInstance.Instance.GlobalObjects.ChatLongPollingChannel;

		// Overrides the server URL on the same shared channel objects that Chat configures.
		defaultChannel.ServerUrl = "http://localhost:8383";
		longPollingChannel.ServerUrl = "http://localhost:8383";

		var serializer = new gartaVel.Engine.Serialize.SerializerWrapper.LitJson.LitJsonSerializerWrapper();
		ChatAPI chatAPI = new ChatAPI(defaultChannel, longPollingChannel, serializer, DefaultFailOver);
		
		chatAPI.Test.NoAuthSessionEcho("Hello!", (result ,haltReason) =>
		{
			Assert.AreEqual(result, "Hello!");
			Assert.Null(haltReason);
		});

		// Only the result is checked here; haltReason is not asserted.
		chatAPI.Test.NoAuthSessionEcho2("data1", (result, haltReason) =>
		{
			Assert.AreEqual(result, "data1");
		});
	}

	private FailoverActions DefaultFailOver(int statusCode, string responseContent)
	{
		return FailoverActions.Quit;
	}


	// Update is called once per frame
	void Update () {
		
	}
}

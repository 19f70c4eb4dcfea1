/*
 * Thin wrapper over three bedroom endpoints, each taking a request object the caller has built.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
	public class BedRoom
	{
		RawClientRequestHelper client;

		public BedRoom(RawClient rawClient)
		{
			this.client = rawClient.RequestHelper;
		}

		/// <summary>
		/// Returns a UsingBedInfo, while cancellation below reports only completion and completion
		/// yields a BedroomBuffInfo.
		/// </summary>
		public void UseBed(UseBedRequestInfo request, CallbackDelegate<UsingBedInfo> callback)
		{
			this.client.RequestWithLoading("/bedroom/use", request, callback);
		}

		public void CancelUsingBed(CancelUsingBedRequestInfo request, CallbackDelegate callback)
		{ 
			this.client.RequestWithLoading("/bedroom/cancelusing", request, callback);
		}

		public void CompleteUsingBed(CompleteUsingBedRequestInfo request, CallbackDelegate<BedroomBuffInfo> callback)
		{ 
			this.client.RequestWithLoading("/bedroom/completeusing", request, callback);
		}
	}
}

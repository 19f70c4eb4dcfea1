/*
 * Party formation requests. Add sends a PartyHeroInfo with no instance ID and gets a PartyInfo
 * back. Update and Remove send a PartyInfo identified by its InstanceID. The three UpdateRecent
 * methods send a bare instance ID and differ only in their endpoint.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class Party
    {
        #region field references
        RawClientRequestHelper client;
        #endregion field references

        #region initialization
        public Party(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }
        #endregion initialization

        #region actions
        public void Add(int specID, Dictionary<int, long> heroList, CallbackDelegate<PartyInfo> callback)
        {
            // The heroList dictionary goes into the request as the same reference the caller
            // passed, not as a copy.
            this.client.RequestWithLoading("/party/add",
                new PartyHeroInfo
                {
                    FormationSpecIndex = specID,
                    HeroList = heroList
                },
                callback
                );
        }

        public void Update(long instanceID, int specID, Dictionary<int, long> heroList, CallbackDelegate<PartyInfo> callback)
        {
            // Update sends the existing InstanceID together with the new spec index and hero
            // dictionary.
            this.client.RequestWithLoading("/party/update",
                new PartyInfo
                {
                    InstanceID = instanceID,
                    FormationSpecIndex = specID,
                    HeroList = heroList
                },
                callback
                );
        }

        public void Remove(long instanceID, CallbackDelegate<long> callback)
        {
            // Only InstanceID matters for removal: FormationSpecIndex is set to zero, HeroList to
            // null, and the callback receives a long rather than a PartyInfo.
            this.client.RequestWithLoading("/party/remove",
            new PartyInfo
            {
                InstanceID = instanceID,
                FormationSpecIndex = 0,
                HeroList = null,
            },
                callback
                );
        }

        public void UpdateRecentFormation(long instanceID, CallbackDelegate callback)
        {
            // Sends only the instance ID; the BasicArena and HonorArena variants below do the same
            // against their own endpoints.
            this.client.RequestWithLoading("/party/updaterecent", instanceID, callback);
        }

        public void UpdateRecentFormationOnBasicArena(long instanceID, CallbackDelegate callback)
        {
            this.client.RequestWithLoading("/party/updaterecentbasicarena", instanceID, callback);
        }

		public void UpdateRecentFormationOnHonorArena(long instanceID, CallbackDelegate callback)
		{
			this.client.RequestWithLoading("/party/updaterecenthonorarena", instanceID, callback);
		}
        #endregion actions
    } // class Party
} // namespace Inn.Client.Network.Services

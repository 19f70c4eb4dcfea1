/*
 * Mailbox calls over the raw client's request helper: fetching all mail, running the actions
 * attached to a set of mails, and deleting mails by ID.
 */
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.Definitions;

namespace Inn.Client.Network.Services {
    public class MailBox {

        private RawClientRequestHelper client;

        public MailBox(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        public void GetAll(CallbackDelegate<List<MailInfoViewOnly>> callback) {
            // No body is sent, and the reply is read as a list of view-only mail records.
            client.Request<List<MailInfoViewOnly>>("/mailbox/getall", callback);
        }

        public void RunAction(long[] mailIDList, CallbackDelegate<MailActionResult[]> callback, FailoverDelegate failover) {
            // The ID array itself is sent as the body and the reply is an array of
            // MailActionResult; this is the only call in this class that takes a failover.
            client.RequestWithLoading<long[], MailActionResult[]>("/mailbox/runaction",
                                                                mailIDList,
                                                                callback,
                                                                failover);
        }

        public void Delete(long[] mailIDList, CallbackDelegate callback) {
            // The same ID array shape is sent as in RunAction, but no typed reply is read.
            client.RequestWithLoading<long[]>("/mailbox/delete",
                                                                mailIDList,
                                                                callback);
        }



    }
}

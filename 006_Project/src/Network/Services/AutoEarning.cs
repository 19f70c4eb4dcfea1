/*
 * Single-call wrapper: it puts a target level ID into an EarnMaintenanceExpenseRequestInfo, posts
 * it to the maintenance-expense endpoint through Request, and passes the
 * EarnedMaintenanceExpenseInfo result to the callback.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;
using hcg;

namespace Inn.Client.Network.Services
{
    public class AutoEarning
    {
        RawClientRequestHelper client;

        public AutoEarning(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void HarvestMaintenanceExpense(long targetLevelId, CallbackDelegate<EarnedMaintenanceExpenseInfo> callback)
        {
            this.client.Request("/autoearning/maintenanceexpense", new EarnMaintenanceExpenseRequestInfo() {TargetLevelId = targetLevelId}, callback);
        }
    }
}

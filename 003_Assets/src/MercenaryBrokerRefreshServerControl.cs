/*
 * Sends a mercenary broker refresh request with a gem cost and applies the reply. It deducts the
 * gems the server reports as used, stores the new broker info, and then calls the one completion
 * callback. Set_OnUpdateDone replaces any earlier callback, and Clear_OnUpdateDone removes it
 * whatever action is passed.
 */
using Inn.Network.API.Definitions.PacketInfo;
using System;

public class MercenaryBrokerRefreshServerControl
{
    public void SendRefreshRequest(int gemCost)
    {
        GameInstance.Instance.Network.MercenaryBroker.Update(gemCost ,OnServerRespond);
    }

    void OnServerRespond(MercenaryBrokerUpdatePermitInfo response)
    {
        if(response.UsedGem > 0)
        {
            GameInstance.Instance.PlayerData.AccountData.UseGem(response.UsedGem);
        }
        GameInstance.Instance.MercenaryBrokerManager.SetCurrentBrokerInfo(response.Info, false);

        if (OnUpdateDone != null)
            OnUpdateDone();
    }

    event Action OnUpdateDone;
    public void Set_OnUpdateDone(System.Action action)
    {
        OnUpdateDone = action;
    }

    public void Clear_OnUpdateDone(System.Action action)
    {
        OnUpdateDone = null;
    }
}

/*
 * Sends a finish request for a workbench job and applies the server's reply locally. The reply
 * replaces the target item's options and option values, frees the bench and raises each worker's
 * blacksmith points. RequestComplete must run first, because the response handler reads the work
 * it stored.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using Inn.Client.Network.RawClients;

public class ItemModifyWorkingCompleteControl
{
    BlacksmithLabor work;

    public void RequestComplete(BlacksmithLabor work)
    {
        this.work = work;

        ModifyWorkDoneRequestInfo info = new ModifyWorkDoneRequestInfo
        {
            WorkID = work.InstanceID,
        };

        GameInstance.Instance.Network.Item.ModifyDone(info, OnServerResponseReached);
    }

    public void OnServerResponseReached(ModifyWorkDonePermitInfo info)
    {
        ItemInstance item = this.work.TargetItem;
        item.Options = info.Modified.Options;
        item.OptionValues = info.Modified.OptionValues;

        GameInstance.Instance.BlacksmithWorkbenchManager.DeregisterWork(work.WorkbenchIndex);

        //g 대장장이 포인트(숙련도) 증가
        for (int i = 0; i < this.work.Workers.Count; i++)
        {
            HeroData hero = this.work.Workers[i];
            // Each hero's new total comes from CommonCalculator.MasteryPoint, using its current
            // points, the increment shared by all workers and its unique name.
            hero.BlacksmithPoint = CommonCalculator.MasteryPoint(
                hero.BlacksmithPoint,
                info.BlacksmithPointIncrement,
                hero.HeroSpec.UniqueName,
                HeroMasteryType.Blacksmith);
        }
    }
}

/*
 * Holds one running item-modify job: its server instance id, assigned heroes, target item, modify
 * spec, start and finish times, workbench slot and duration in seconds. Only Workers is read-only
 * after construction. The other members are public fields, and boosting shortens FinishTime in
 * place.
 */
using Inn.Network.API.Definitions.ItemGen;
using System.Collections.Generic;
using gartaVel.Engine.Time;

public class BlacksmithLabor
{
    #region Constructor
    public BlacksmithLabor(long instanceID, List<HeroData> workers, ItemInstance targetItem, ItemGenModifySpec modifySpec, 
        UTCDateTime startTime, UTCDateTime finishTime, int workbenchIndex, int workDuration)
    {
        this.InstanceID = instanceID;
        this.Workers = workers;
        this.StartTime = startTime;
        this.FinishTime = finishTime;
        this.WorkbenchIndex = workbenchIndex;
        this.TargetItem = targetItem;
        this.ModifySpec = modifySpec;
        this.WorkDurationInSecond = workDuration;
    }
    #endregion

    #region Properties
    public long InstanceID;
    public int WorkDurationInSecond;
    public List<HeroData> Workers { get; private set; }
    public UTCDateTime StartTime;
    public UTCDateTime FinishTime;
    public int WorkbenchIndex;
    public ItemInstance TargetItem;
    public ItemGenModifySpec ModifySpec;
    #endregion
}

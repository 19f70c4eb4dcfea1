using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Spec;

public class AlchemyLabor
{
    /// <summary>
    /// 이 노동력의 고유 아이디.
    /// </summary>
    public long InstanceID { get; set; }

    /// <summary>
    /// 이 노동력이 가리키는 명세.
    /// </summary>
    public AlchemySpec Spec { get { return GameInstance.Instance.AlchemySpecManager.FindByIndex(SpecIndex); } private set { ; } }
    
    /// <summary>
    /// 이 노동력이 작업하는 노동자들의 배열.
    /// </summary>
    public List<HeroData> Workers;

    /// <summary>
    /// AlchemySpecManager의 인덱스.
    /// </summary>
    public int SpecIndex;

    /// <summary>
    /// 작업을 시작한 일시.
    /// </summary>
    public UTCDateTime StartTime;

    /// <summary>
    /// 이 노동력이 끝나는 예정 일시.
    /// </summary>
    public UTCDateTime FinishTime;

    /// <summary>
    /// The workers list is stored by reference, so later changes to the caller's list show up here.
    /// </summary>
    public AlchemyLabor(long instanceID, List<HeroData> workers, UTCDateTime startTime, UTCDateTime finishTime, int specIndex)
    {
        InstanceID = instanceID;
        Workers = workers;
        StartTime = startTime;
        FinishTime = finishTime;
        SpecIndex = specIndex;
    }
}

/*
 * Holds one restaurant work job: its ID, assigned heroes, start and finish times and spec index,
 * all fixed at construction. FinishTime can later move through BoostTime, and the quest item flag
 * can be set freely.
 */
using System.Collections.Generic;
using gartaVel.Engine.Time;

using Inn.Network.API.Definitions.Spec;

public class RestaurantLabor
{
    public RestaurantLabor( long instanceID , List<HeroData> workers , UTCDateTime startTime , UTCDateTime finishTime , int specIndex )
    {
        InstanceID = instanceID;
        Workers = workers;
        StartTime = startTime;
        FinishTime = finishTime;
        SpecIndex = specIndex;
    }

    public long InstanceID
    {
        get;
        private set;
    }

    public List<HeroData> Workers
    {
        get;
        private set;
    }

    public UTCDateTime StartTime
    {
        get;
        private set;
    }

    public UTCDateTime FinishTime
    {
        get;
        private set;
    }

    public int SpecIndex
    {
        get;
        private set;
    }

    public bool isUseQuestItem
    {
        get;
        set;
    }

    // 단말기에서 스펙에 대한 편리한 접근을 위해 속성 선언
    public RestaurantSpec Spec
    {
        get
        {
            // Looked up by index on every read rather than stored.
            return GameInstance.Instance.RestaurantSpecManager.FindByIndex( SpecIndex );
        }
    }

    public void BoostTime( int seconds )
    {
        // Moves the finish earlier: 60 makes it one minute sooner, while a negative value pushes
        // it later.
        FinishTime = FinishTime.AddSeconds( -seconds );
    }
}

/*
 * Holds one pub request's client state: its spec, resolved once from the index, progress starting
 * at 0, an end time set to now, and purchase, completion and cancel flags starting false.
 */
using gartaVel.Engine.Time;

using Inn.Network.API.Definitions.Spec;

public class PubRequest
{
    public int CurrentProgress;
    public UTCDateTime RequestEndTime;

    public bool IsPurchased; // PubRequest Spec과 독립적
    public bool IsCompleted; // PubRequest Spec과 독립적
    public bool IsCanceled;

    public PubRequest( long instanceID , int specIndex )
    {
        InstanceID = instanceID;
        Spec = GameInstance.Instance.PubRequestSpecManager.FindRequestByIndex( specIndex );
        CurrentProgress = 0;
        RequestEndTime = TimeManager.Now();
        IsPurchased = false;
        IsCompleted = false;
        IsCanceled = false;
    }

    public long InstanceID
    {
        get;
        private set;
    }

    public PubRequestSpec Spec
    {
        get;
        private set;
    }
}

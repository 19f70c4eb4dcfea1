/// <summary>
/// When a hero may say a line: the actor state it enters or leaves.
/// </summary>
public enum SpeechType
{
    Idle,
    Stand,
    Walk,
    Run,
    Work,
    WorkFast,
    MakingWork,
    MakingWorkFast,
    SitLoop,
    SitEnd,
    SleepLoop,
    SleepEnd,
    Drinking,
    Bstand,
    Attack,
    Picking,
}

// The UIs over one actor's head, shown or hidden together.
public abstract class HeadEvent
{
    public Actor TargetActor { get; protected set; }

    // Orders the head UIs of different actors on the same texture.
    public int UIDepth { get; set; }

    public bool IsVisible { get; private set; }

    protected HeadEventType CurrentShowingType = HeadEventType.None;

    public HeadEventType GetCurrentType()
    {
        return CurrentShowingType;
    }

    public void SetVisibility(bool visible)
    {
        IsVisible = visible;

        if (visible)
            TurnOnHeadEvent();
        else
            TurnOffHeadEvent();

        CheckShowingStatusOfAll();
    }

    protected abstract void CheckShowingStatusOfAll();

    protected abstract void TurnOnHeadEvent();

    protected abstract void TurnOffHeadEvent();
}

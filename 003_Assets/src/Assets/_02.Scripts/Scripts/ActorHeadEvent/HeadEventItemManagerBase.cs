// Keeps one kind of head UI of an actor and shows it when it may be shown.
public abstract class HeadEventItemManagerBase
{
    protected Actor TargetActor;
    protected HeadEventUIBase RepresentativeEvent;

    protected HeadEventItemManagerBase(Actor targetActor)
    {
        TargetActor = targetActor;
    }

    public abstract void Clear();

    protected virtual bool CanBeShown()
    {
        return TargetActor != null;
    }

    protected abstract void Show();

    protected abstract void Hide();

    public void CheckVisibility()
    {
        if (CanBeShown())
            Show();
        else
            Hide();
    }
}

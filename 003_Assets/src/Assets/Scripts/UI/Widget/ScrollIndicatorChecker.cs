// Tells a ScrollIndicator whether its list has more to see on either side.
public interface ScrollIndicatorChecker
{
    void Init(AdvenceListContent list, UIPanel panel);
    bool ScrollUpOrLeftNotiRequired();
    bool ScrollDownOrRightNotiRequired();
}

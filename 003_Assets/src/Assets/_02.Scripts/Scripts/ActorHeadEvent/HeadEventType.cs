// The kinds of UI shown over an actor's head.
public enum HeadEventType
{
    None,
    Disabled,
    HPGauge,
    CombatCondition,
    SpeechBubble,
    NotificationEffect,
    ButtonIndicator,
    SimpleStringEffect,
}

// What a tap on a standard icon does when no custom handler is set.
public enum StandardIconClickHandler
{
    Default,
    NoClick,
    Custom,
}

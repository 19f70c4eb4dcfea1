// Where a standard icon shows the count of its item.
public enum ItemCountShowLocationType
{
    Normal,
    CenterBottom,
    Hide,
}

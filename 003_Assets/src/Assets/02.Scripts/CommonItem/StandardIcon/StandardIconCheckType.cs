// How a checked standard icon is marked.
public enum StandardIconCheckType
{
    Checked,
    Dot,
}

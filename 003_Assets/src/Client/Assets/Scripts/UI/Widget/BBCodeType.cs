// The colours of NGUI's BBCode ([rrggbb]text[-]) that the UI's texts use.
public enum BBCodeType
{
    Blue,
    Red,
    Green,
    Yellow,
    Orange,
}

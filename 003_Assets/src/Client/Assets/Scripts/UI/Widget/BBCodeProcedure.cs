using System.Text.RegularExpressions;

// NGUI's BBCode colour tags: "[rrggbb]text[-]".
public static class BBCodeProcedure
{
    private static readonly Regex bbCodeTag = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisu]|/?sub|/?sup|c|/c)\]");

    // The colour code of a type, without its brackets.
    public static string GetBBCode(BBCodeType type)
    {
        switch (type)
        {
            case BBCodeType.Blue:
                return "3fa9f5";
            case BBCodeType.Red:
                return "ff3c3c";
            case BBCodeType.Green:
                return "5ee35e";
            case BBCodeType.Yellow:
                return "ffe400";
            case BBCodeType.Orange:
                return "ff9c00";
            default:
                return "ffffff";
        }
    }

    // The text coloured with the type (any colour it had is taken off first).
    public static string SetBBCode(BBCodeType type, string text)
    {
        return string.Format("[{0}]{1}[-]", GetBBCode(type), RemoveBBCode(text));
    }

    // The text without its BBCode tags.
    public static string RemoveBBCode(this string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        return bbCodeTag.Replace(text, string.Empty);
    }
}

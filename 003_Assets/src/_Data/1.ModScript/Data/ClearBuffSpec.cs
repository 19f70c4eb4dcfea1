/// <summary>
/// A row of the stage clear buff table: the buff a cleared stage gives.
/// </summary>
public class ClearBuffSpec
{
    /// <summary>
    /// Stage key of the row. BuffName names the buff it grants.
    /// </summary>
    public string StageUniqueName;
    public string BuffName;
}

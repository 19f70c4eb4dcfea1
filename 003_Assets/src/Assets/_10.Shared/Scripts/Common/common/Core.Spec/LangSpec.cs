/*
 * One row of a text table: a unique key and its translation in five languages, read through
 * SpecField.
 */
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class LangSpec
{
    [SpecField]
    public string UniqueName;

    [SpecField]
    public string Korean;

    [SpecField]
    public string Chinese;

    [SpecField]
    public string Japanese;

    [SpecField]
    public string English;

    [SpecField]
    public string Indonesian;
}

/*
 * One row of a difficulty-name table: a difficulty key and its text in five languages, filled
 * through SpecField.
 */
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class DifficultyLangSpec
{
    [SpecField]
    public DifficultyType Difficulty;

    [SpecField]
    public string Korean;

    [SpecField]
    public string Chinese;

    [SpecField]
    public string English;

    [SpecField]
    public string Japanese;

    [SpecField]
    public string Indonesian;
}

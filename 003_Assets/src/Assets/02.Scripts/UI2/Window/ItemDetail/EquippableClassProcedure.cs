/*
 * Turns an item's two use-class fields into a list. If either field is All, the list holds all
 * five hero classes in a fixed order; otherwise it holds each field that is not Invalid, once.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;

/// <summary>
/// The hero classes that may equip an item (its UseClass1 and UseClass2; ClassType.All for every class).
/// </summary>
public static class EquippableClassProcedure
{
    private static readonly ClassType[] heroClasses =
    {
        ClassType.Dealer, ClassType.Tanker, ClassType.Archer, ClassType.Magician, ClassType.Supporter,
    };

    public static List<ClassType> GetEquippableClassTypes(ItemInstance item)
    {
        var baseSpec = item.BaseSpec;
        if (baseSpec.UseClass1 == ClassType.All || baseSpec.UseClass2 == ClassType.All)
        {
            return new List<ClassType>(heroClasses);
        }

        // Tanker and Tanker give [Tanker], Invalid and Archer give [Archer], and two Invalid
        // fields give an empty list.
        var result = new List<ClassType>();
        AddClass(result, baseSpec.UseClass1);
        AddClass(result, baseSpec.UseClass2);
        return result;
    }

    private static void AddClass(List<ClassType> result, ClassType classType)
    {
        if (classType != ClassType.Invalid && result.Contains(classType) == false)
        {
            result.Add(classType);
        }
    }
}

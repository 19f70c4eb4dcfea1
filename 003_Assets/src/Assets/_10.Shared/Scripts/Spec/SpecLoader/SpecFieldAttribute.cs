using System;

namespace Assets._10.Shared.Scripts.Spec.SpecLoader
{
    /// <summary>
    /// Marks a field of a spec row that the spec table fills.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpecFieldAttribute : Attribute
    {
    }
}

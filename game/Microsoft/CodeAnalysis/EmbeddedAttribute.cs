using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that a type's "shape" should be embedded into referencing
    /// assemblies. This means that all non-private parts of the attributed type
    /// will be emitted as public API in each assembly that includes it (which
    /// currently must be written in C#.)
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class |
                            System.AttributeTargets.Struct |
                            System.AttributeTargets.Enum |
                            System.AttributeTargets.Interface)]
    sealed class EmbeddedAttribute : System.Attribute
    {
    }
}

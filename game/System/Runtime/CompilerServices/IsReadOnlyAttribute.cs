using System;

namespace System.Runtime.CompilerServices
{
    /// <summary> Indicates that a struct is readonly. </summary>
    [AttributeUsage(
        AttributeTargets.Struct
        | AttributeTargets.Parameter
        | AttributeTargets.Property
        | AttributeTargets.ReturnValue)]
    sealed class IsReadOnlyAttribute: Attribute
    {
        public IsReadOnlyAttribute() {}
    }
}

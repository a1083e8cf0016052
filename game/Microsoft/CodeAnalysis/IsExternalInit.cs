/*
 * Declares two empty internal attribute classes, in the Microsoft.CodeAnalysis and
 * System.Runtime.CompilerServices namespaces.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute { public EmbeddedAttribute() { } }
}

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : Attribute { public IsReadOnlyAttribute() { } }
}

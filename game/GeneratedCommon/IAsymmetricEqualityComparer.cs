/*
 * Compares values of two different types for equality, with a separate hash function for each
 * side.
 */
using System.Diagnostics.CodeAnalysis;

#nullable enable

namespace GeneratedCommon
{
    public interface IAsymmetricEqualityComparer<T1, T2>
    {
        bool Equals(T1 x, T2 y);
        int GetHashCode1(T1 obj);
        int GetHashCode2(T2 obj);
    }
}

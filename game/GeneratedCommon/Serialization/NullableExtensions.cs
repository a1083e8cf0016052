/*
 * ValueRef returns a reference to the value inside a T? by viewing it as a bool followed by a T;
 * writing through that reference leaves HasValue unchanged.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GeneratedCommon.Serialization
{
    internal static class NullableExtensions
    {
        internal static ref T ValueRef<T>(ref this T? n) where T : struct
            => ref Unsafe.As<T?, NullableLayout<T>>(ref n).Value;
            
        struct NullableLayout<T> where T : struct
        {
            bool _;
            public T Value;
        }
    }
}

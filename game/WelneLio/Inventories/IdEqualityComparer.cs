/*
 * Defers to Identity's own == and GetHashCode, so a boxed int 5 and a boxed long 5 count as
 * different keys.
 */
using System.Collections.Generic;

namespace WelneLio.Inventories
{
    public struct IdEqualityComparer : IEqualityComparer<Identity>
    {
        public bool Equals(Identity x, Identity y)
        {
            return x == y;
        }

        public int GetHashCode(Identity obj)
        {
            return obj.GetHashCode();
        }
    }
}

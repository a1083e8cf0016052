/*
 * Converts primitive ids, strings and timestamps into Identity, normalizing widths so that equal
 * small numbers yield equal identities. Overload resolution sends byte, sbyte, short and ushort to
 * the int constructor and their nullable forms to the int? one. As a result, (byte)5 and 5 give
 * equal Identity values, but long keys stay boxed longs and never equal an int of the same number.
 * Null nullables give an Identity with no value.
 */
using System;

namespace WelneLio.Inventories
{
    public static class IdentityExtensions
    {
        public static int? AsInt(this Identity? id)
        {
            // Returns null when either the nullable or its Value is empty; otherwise Value must
            // box an int.
            return id.HasValue && id.Value.HasValue ? id.Value.AsInt() : (int?)null;
        }

        public static Identity ToIdentity(this byte id) { return new Identity(id); }
        public static Identity ToIdentity(this sbyte id) { return new Identity(id); }
        public static Identity ToIdentity(this short id) { return new Identity(id); }
        public static Identity ToIdentity(this ushort id) { return new Identity(id); }
        public static Identity ToIdentity(this int id) { return new Identity(id); }
        /// <summary>
        /// In an unchecked context the cast wraps around: 3000000000u becomes -1294967296. The
        /// ulong overloads wrap into long in the same way.
        /// </summary>
        public static Identity ToIdentity(this uint id) { return new Identity((int)id); }
        public static Identity ToIdentity(this long id) { return new Identity(id); }
        public static Identity ToIdentity(this ulong id) { return new Identity((long)id); }
        public static Identity ToIdentity(this string id) { return new Identity(id); }
        /// <summary>
        /// Keyed by Ticks, which is clock time, so 12:00 at +00:00 and 12:00 at +02:00 map to the
        /// same Identity.
        /// </summary>
        public static Identity ToIdentity(this DateTimeOffset id) { return new Identity(id.Ticks); }
        public static Identity ToIdentity(this byte? id) { return new Identity(id); }
        public static Identity ToIdentity(this sbyte? id) { return new Identity(id); }
        public static Identity ToIdentity(this short? id) { return new Identity(id); }
        public static Identity ToIdentity(this ushort? id) { return new Identity(id); }
        public static Identity ToIdentity(this int? id) { return new Identity(id); }
        public static Identity ToIdentity(this uint? id) { return new Identity((int?)id); }
        public static Identity ToIdentity(this long? id) { return new Identity(id); }
        public static Identity ToIdentity(this ulong? id) { return new Identity((long?)id); }
        public static Identity ToIdentity(this DateTimeOffset? id) { return new Identity(id?.Ticks); }

    }
}

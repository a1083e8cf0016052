using GeneratedCommon.CommonTypes;

namespace WelneLio.Inventories
{
    public static class IdExtensions
    {
        public static Identity ToIdentity<T>(this Id<T>? id) => id.HasValue ? id.Value.ToIdentity() : default(Identity);
        public static Id<T>? ToId<T>(this int? id) => id == null ? default(Id<T>?) : (Id<T>)id;
        public static Id<T> ToId<T>(this int id) => (Id<T>)id;
    }
    public static class Id64Extensions
    {
        public static Identity ToIdentity<T>(this Id64<T>? id) => id.HasValue ? id.Value.ToIdentity() : default(Identity);
        public static Id64<T>? ToId<T>(this long? id) => id == null ? default(Id64<T>?) : (Id64<T>)id;
        public static Id64<T> ToId<T>(this long id) => (Id64<T>)id;
    }
}

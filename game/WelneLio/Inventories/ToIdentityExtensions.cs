using BrateVo.DotRike;

namespace WelneLio.Inventories
{
    /// <summary>
    /// Converts IDs into a unified Identity.
    /// Identity type conversion extension
    /// </summary>
    public static class ToIdentityExtensions
    {
        /// <summary>Conversion process to Identity from ability ID</summary>
        public static Identity ToIdentity(this AbilityType id) => new Identity((long)id);

        /// <summary>Conversion process to Identity from ability ID</summary>
        public static Identity ToIdentity(this AbilityType? id)
        {
            // A null input gives default(Identity), not an identity built from zero, so callers
            // can tell "no value" apart from an enum whose value is zero.
            return id.HasValue ? id.GetValueOrDefault().ToIdentity() : default(Identity);
        }


        /// <summary>Conversion process to Identity from item category ID</summary>
        public static Identity ToIdentity(this ItemCategoryType id) => new Identity((long)id);

        /// <summary>Conversion process to Identity from item category ID</summary>
        public static Identity ToIdentity(this ItemCategoryType? id)
        {
            // Same null rule as the other nullable overloads: no value maps to default(Identity).
            return id.HasValue ? id.GetValueOrDefault().ToIdentity() : default(Identity);
        }


        /// <summary>Conversion process to Identity from language ID</summary>
        public static Identity ToIdentity(this LanguageCode id) => new Identity((long)id);

        /// <summary>Conversion process to Identity from language ID</summary>
        public static Identity ToIdentity(this LanguageCode? id)
        {
            // Same null rule: a missing language maps to default(Identity) instead of throwing.
            return id.HasValue ? id.GetValueOrDefault().ToIdentity() : default(Identity);
        }


        /// <summary>Conversion process to Identity from skill ID</summary>
        public static Identity ToIdentity(this SkillType id) => new Identity((long)id);

        /// <summary>Conversion process to Identity from skill ID</summary>
        public static Identity ToIdentity(this SkillType? id)
        {
            // Same null rule: a missing skill maps to default(Identity).
            return id.HasValue ? id.GetValueOrDefault().ToIdentity() : default(Identity);
        }
    }
}

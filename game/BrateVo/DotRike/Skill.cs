using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// エンティティが持つスキルの単体情報
    /// </summary>
    public partial class Skill : IIdentifiable
    {
        /// <summary>
        /// ID
        /// </summary>
        public SkillType Id { get; set; }

        /// <summary>
        /// スキル値
        /// </summary>
        public int[] Values { get; set; }

        /// <summary>
        /// 指定したIDとスキル値でインスタンスを作成する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="values"></param>
        public Skill(SkillType id = SkillType.None, int[] values = null)
        {
            Id = id;
            // The array is kept as given, with no copy, and may be null.
            Values = values;
        }

        /// <summary>
        /// Exposes the skill type as the generic identity, so the type itself serves as the key and
        /// skills are told apart by type alone.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();
    }
}

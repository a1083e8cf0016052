/*
 * Holds a gift record made of a name, reward items, an optional expiry, guide info and a memo,
 * registered with TypeRepository as a single layout without subtypes. Its fields are read and
 * written by position through the record accessors. SetRepository passes the master repository on
 * to the nested items and guide info.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;
using M = BrateVo.DotRike.MasterRepository;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class GiftMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<M>
    {
        protected M _masters;
        /// <summary>ユーザ向け：期限</summary>
        public DateTimeOffset ExpiredDate => ExpiredDateInternal ?? DateTimeOffset.MaxValue;

        public int Id { get; set; }
        public string Name { get; set; }
        public RewardItem[] Items { get; set; } = null;
        /// <summary>
        /// A null here means no expiry, and ExpiredDate then reports DateTimeOffset.MaxValue.
        /// </summary>
        internal DateTimeOffset? ExpiredDateInternal { get; set; }
        public GiftGuideInfo GiftGuideInfo { get; set; } = null;
        public string Memo { get; set; }

        public GiftMaster(int id = 0, string name = null, RewardItem[] items = null, DateTimeOffset? expiredDateInternal = null, GiftGuideInfo giftGuideInfo = null, string memo = null)
        {
            Id = id;
            Name = name;
            Items = items;
            ExpiredDateInternal = expiredDateInternal;
            GiftGuideInfo = giftGuideInfo;
            Memo = memo;
        }

        /// <summary>
        /// The last flag of each field is true only for id and expired_date_internal, the same
        /// indexes that GetNumber and SetNumber handle.
        /// </summary>
        static GiftMaster()
        {
            TypeRepository.Register(typeof(GiftMaster), new ComplexTypeInfo(typeof(GiftMaster), new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(string), "name", 1, false),
                new RecordFieldInfo(typeof(RewardItem[]), "items", 2, false),
                new RecordFieldInfo(typeof(DateTimeOffset?), "expired_date_internal", 3, true),
                new RecordFieldInfo(typeof(GiftGuideInfo), "gift_guide_info", 4, false),
                new RecordFieldInfo(typeof(string), "memo", 5, false),
            }, 1420978928, () => new GiftMaster(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Name;
                case 2: return Items;
                case 3: return ExpiredDateInternal;
                case 4: return GiftGuideInfo;
                case 5: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only Id and the expiry have numeric forms, and every other index gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 3: return (Number)ExpiredDateInternal;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unknown indexes are ignored. Index 3 accepts null, while a null for index 0 throws when
        /// unboxed.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Name = (string)value; break;
                case 2: Items = (RewardItem[])value; break;
                case 3: ExpiredDateInternal = (DateTimeOffset?)value; break;
                case 4: GiftGuideInfo = (GiftGuideInfo)value; break;
                case 5: Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 3: ExpiredDateInternal = (DateTimeOffset?)value; break;
            }
        }

        Identity IIdentifiable.Id => Id.ToIdentity();

        private M MasterRepository => _masters;

        /// <summary>
        /// Items and GiftGuideInfo must be assigned before this call, because values assigned later
        /// never receive the repository. Null values are skipped rather than passed on.
        /// </summary>
        void IDependent<M>.SetRepository(M repository)
        {
            _masters = repository;
            if (Items != null) Items.SetRepository(repository);
            if (GiftGuideInfo != null) DependentExtensions.SetRepository<M>(GiftGuideInfo, repository);
        }
    }
}

/*
 * Defines gallery entries of three kinds (enemy, item, equipment). They share an id, an optional
 * display order, a hide flag and a memo, and each kind adds an array of ids that point into the
 * master repository. Each class registers its field layout with TypeRepository in its static
 * constructor and exposes the same fields by position through IRecordAccessor and
 * IRecordNumberAccessor. New builds an empty instance from a GalleryMasterType. The id arrays turn
 * into master rows only after SetRepository has stored the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using M = BrateVo.DotRike.MasterRepository;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Abstract base for the three entry kinds. It holds the four shared fields at record indexes 0
    /// to 3, and each subclass continues from index 4.
    /// </summary>
    public abstract class GalleryMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<M>
    {
        /// <summary>
        /// Holds the repository handed over by SetRepository. It stays null until that call, so
        /// anything that resolves ids needs SetRepository to run first.
        /// </summary>
        protected M _masters;
        /// <summary>同一タイプ内での表示順</summary>
        public int Order => OrderInternal ?? Id;
        /// <summary>
        /// The base reports Enemy, and each subclass overrides this with its own kind.
        /// </summary>
        public virtual GalleryMasterType Discriminator => GalleryMasterType.Enemy;
        /// <summary>この行を派生型として見る (型が違えば InvalidCastException)</summary>
        public T As<T>() where T : GalleryMaster => (T)this;

        public int Id { get; set; }
        /// <summary>
        /// When this is null, Order falls back to Id. For example, Id 7 with OrderInternal null
        /// gives Order 7, while OrderInternal 2 gives Order 2.
        /// </summary>
        internal int? OrderInternal { get; set; }
        public bool HideIfNotAquired { get; set; }
        public string Memo { get; set; }

        public GalleryMaster(int id = 0, int? orderInternal = null, bool hideIfNotAquired = false, string memo = null)
        {
            Id = id;
            OrderInternal = orderInternal;
            HideIfNotAquired = hideIfNotAquired;
            Memo = memo;
        }

        /// <summary>
        /// Item and Equipment map to their own classes, and Enemy and any other value fall to the
        /// default branch and give GalleryMasterEnemy. The result has default fields and no
        /// repository.
        /// </summary>
        public static GalleryMaster New(GalleryMasterType disc)
        {
            switch (disc)
            {
                case GalleryMasterType.Item:
                    return new GalleryMasterItem();
                case GalleryMasterType.Equipment:
                    return new GalleryMasterEquipment();
                default:
                    return new GalleryMasterEnemy();
            }
        }

        /// <summary>
        /// Registers the base layout for indexes 0 to 3 together with the three child types. The
        /// last flag of each field is true for exactly the indexes that GetNumber and SetNumber
        /// handle.
        /// </summary>
        static GalleryMaster()
        {
            IEnumerable<Type> childTypes = new[] { typeof(GalleryMasterEnemy), typeof(GalleryMasterItem), typeof(GalleryMasterEquipment) };
            TypeRepository.Register(typeof(GalleryMaster), new MergedBaseTypeInfo(typeof(GalleryMaster), new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int?), "order", 1, true),
                new RecordFieldInfo(typeof(bool), "hide_if_not_aquired", 2, true),
                new RecordFieldInfo(typeof(string), "memo", 3, false),
            }, -1419484313, childTypes, null));
        }

        /// <summary>
        /// Indexes follow the RecordFieldInfo positions above. An unknown index returns null, which
        /// looks the same as a null OrderInternal or Memo.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return OrderInternal;
                case 2: return HideIfNotAquired;
                case 3: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only the numeric fields are served here. Memo at index 3 and unknown indexes give
        /// default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)OrderInternal;
                case 2: return (Number)HideIfNotAquired;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unknown indexes are ignored. The casts unbox, so a null or a boxed value of another type
        /// (for example a long for Id) throws for index 0 or 2, while index 1 accepts null.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: OrderInternal = (int?)value; break;
                case 2: HideIfNotAquired = (bool)value; break;
                case 3: Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Index 3 is skipped because Memo has no numeric form, which matches GetNumber.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: OrderInternal = (int?)value; break;
                case 2: HideIfNotAquired = (bool)value; break;
            }
        }

        Identity IIdentifiable.Id => Id.ToIdentity();

        protected M MasterRepository => _masters;

        /// <summary>
        /// Only stores the repository and resolves nothing.
        /// </summary>
        void IDependent<M>.SetRepository(M repository)
        {
            _masters = repository;
        }
    }

    /// <summary>
    /// Because this class lists the interfaces again, its explicit implementations replace the base
    /// ones for calls made through those interfaces. A field added to the base must therefore also
    /// be added to every subclass switch.
    /// </summary>
    public class GalleryMasterEnemy : GalleryMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<M>
    {
        /// <summary>
        /// Enumerable.First throws if EnemyMasterIds is null or empty.
        /// </summary>
        public int EnemyMasterId => EnemyMasterIds.First();
        public override GalleryMasterType Discriminator => GalleryMasterType.Enemy;

        public int[] EnemyMasterIds { get; set; }

        /// <summary>
        /// The base call passes defaults and the body then assigns every field, so the result
        /// equals passing the arguments straight to the base.
        /// </summary>
        public GalleryMasterEnemy(int id = 0, int? orderInternal = null, bool hideIfNotAquired = false, string memo = null, int[] enemyMasterIds = null)
            : base(0, null, false, null)
        {
            Id = id;
            OrderInternal = orderInternal;
            HideIfNotAquired = hideIfNotAquired;
            Memo = memo;
            EnemyMasterIds = enemyMasterIds;
        }

        static GalleryMasterEnemy()
        {
            // Discriminator 0 is stored with this layout. The lambda gives the registry a way to
            // create an empty instance to fill.
            int? discriminator = 0;
            // Repeats the base fields at the same indexes and adds enemy_master_ids at index 4.
            TypeRepository.Register(typeof(GalleryMasterEnemy), new MergedChildTypeInfo(typeof(GalleryMasterEnemy), new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int?), "order", 1, true),
                new RecordFieldInfo(typeof(bool), "hide_if_not_aquired", 2, true),
                new RecordFieldInfo(typeof(string), "memo", 3, false),
                new RecordFieldInfo(typeof(int[]), "enemy_master_ids", 4, false),
            }, -1169911647, () => new GalleryMasterEnemy(), discriminator, null));
        }

        /// <summary>
        /// Same as the base Get, plus index 4 for the id array.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return OrderInternal;
                case 2: return HideIfNotAquired;
                case 3: return Memo;
                case 4: return EnemyMasterIds;
                default: return null;
            }
        }

        /// <summary>
        /// The id array at index 4 has no numeric form, so it falls to the default like Memo.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)OrderInternal;
                case 2: return (Number)HideIfNotAquired;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Same as the base Set, plus index 4. A null or an int[] is accepted there, and any other
        /// type throws.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: OrderInternal = (int?)value; break;
                case 2: HideIfNotAquired = (bool)value; break;
                case 3: Memo = (string)value; break;
                case 4: EnemyMasterIds = (int[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: OrderInternal = (int?)value; break;
                case 2: HideIfNotAquired = (bool)value; break;
            }
        }

        /// <summary>
        /// Needed because the interface is listed again on this class; it behaves the same as the
        /// base version.
        /// </summary>
        void IDependent<M>.SetRepository(M repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Lazy: each enumeration calls GetEnemy again for every id, in array order, and a repeated
        /// id yields the same row twice. It throws on access if the ids are null, and during
        /// enumeration if SetRepository has not run.
        /// </summary>
        public IEnumerable<EnemyMaster> EnemyMasters => EnemyMasterIds.Select(x => MasterRepository.GetEnemy(x));
    }

    /// <summary>
    /// Item kind, with ids resolved through GetItem. Its layout and accessors mirror the enemy
    /// kind, with item_master_ids at index 4.
    /// </summary>
    public class GalleryMasterItem : GalleryMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<M>
    {
        /// <summary>
        /// Enumerable.First throws if ItemMasterIds is null or empty.
        /// </summary>
        public int ItemMasterId => ItemMasterIds.First();
        public override GalleryMasterType Discriminator => GalleryMasterType.Item;

        public int[] ItemMasterIds { get; set; }

        public GalleryMasterItem(int id = 0, int? orderInternal = null, bool hideIfNotAquired = false, string memo = null, int[] itemMasterIds = null)
            : base(0, null, false, null)
        {
            Id = id;
            OrderInternal = orderInternal;
            HideIfNotAquired = hideIfNotAquired;
            Memo = memo;
            ItemMasterIds = itemMasterIds;
        }

        static GalleryMasterItem()
        {
            // Discriminator 1 marks this layout.
            int? discriminator = 1;
            TypeRepository.Register(typeof(GalleryMasterItem), new MergedChildTypeInfo(typeof(GalleryMasterItem), new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int?), "order", 1, true),
                new RecordFieldInfo(typeof(bool), "hide_if_not_aquired", 2, true),
                new RecordFieldInfo(typeof(string), "memo", 3, false),
                new RecordFieldInfo(typeof(int[]), "item_master_ids", 4, false),
            }, -1615768739, () => new GalleryMasterItem(), discriminator, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return OrderInternal;
                case 2: return HideIfNotAquired;
                case 3: return Memo;
                case 4: return ItemMasterIds;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)OrderInternal;
                case 2: return (Number)HideIfNotAquired;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Same as the base Set, plus index 4. A null or an int[] is accepted there.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: OrderInternal = (int?)value; break;
                case 2: HideIfNotAquired = (bool)value; break;
                case 3: Memo = (string)value; break;
                case 4: ItemMasterIds = (int[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: OrderInternal = (int?)value; break;
                case 2: HideIfNotAquired = (bool)value; break;
            }
        }

        void IDependent<M>.SetRepository(M repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Lazy, like EnemyMasters. It needs the repository before enumeration and non-null ids
        /// before access.
        /// </summary>
        public IEnumerable<ItemMaster> ItemMasters => ItemMasterIds.Select(x => MasterRepository.GetItem(x));
    }

    /// <summary>
    /// Same shape as GalleryMasterItem, even down to the item_master_ids field name. It differs in
    /// its Discriminator override and the discriminator it registers.
    /// </summary>
    public class GalleryMasterEquipment : GalleryMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<M>
    {
        /// <summary>
        /// Enumerable.First throws if ItemMasterIds is null or empty.
        /// </summary>
        public int ItemMasterId => ItemMasterIds.First();
        public override GalleryMasterType Discriminator => GalleryMasterType.Equipment;

        public int[] ItemMasterIds { get; set; }

        public GalleryMasterEquipment(int id = 0, int? orderInternal = null, bool hideIfNotAquired = false, string memo = null, int[] itemMasterIds = null)
            : base(0, null, false, null)
        {
            Id = id;
            OrderInternal = orderInternal;
            HideIfNotAquired = hideIfNotAquired;
            Memo = memo;
            ItemMasterIds = itemMasterIds;
        }

        static GalleryMasterEquipment()
        {
            // Discriminator 2 marks this layout. Since the field names match the item kind, this
            // value is what sets the two apart in the registered layouts.
            int? discriminator = 2;
            TypeRepository.Register(typeof(GalleryMasterEquipment), new MergedChildTypeInfo(typeof(GalleryMasterEquipment), new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int?), "order", 1, true),
                new RecordFieldInfo(typeof(bool), "hide_if_not_aquired", 2, true),
                new RecordFieldInfo(typeof(string), "memo", 3, false),
                new RecordFieldInfo(typeof(int[]), "item_master_ids", 4, false),
            }, 1172030064, () => new GalleryMasterEquipment(), discriminator, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return OrderInternal;
                case 2: return HideIfNotAquired;
                case 3: return Memo;
                case 4: return ItemMasterIds;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)OrderInternal;
                case 2: return (Number)HideIfNotAquired;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Same as the base Set, plus index 4 for the id array.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: OrderInternal = (int?)value; break;
                case 2: HideIfNotAquired = (bool)value; break;
                case 3: Memo = (string)value; break;
                case 4: ItemMasterIds = (int[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: OrderInternal = (int?)value; break;
                case 2: HideIfNotAquired = (bool)value; break;
            }
        }

        void IDependent<M>.SetRepository(M repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Resolves through GetItem, the same as the item kind. It is lazy and needs SetRepository
        /// first.
        /// </summary>
        public IEnumerable<ItemMaster> ItemMasters => ItemMasterIds.Select(x => MasterRepository.GetItem(x));
    }
}

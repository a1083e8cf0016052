/*
 * Describes shop entries as a registered record type with two variants, gold and medal, picked by
 * Discriminator. Each static constructor registers its type's field layout with TypeRepository.
 * The Get, Set, GetNumber and SetNumber switches read and write properties by the same indices, so
 * a field's position must agree across all of them. SetRepository hands the master repository to
 * nested records. GetProductMaster and GetPrice look through the variant, and for gold entries
 * through GoldItem, to find the product and its price.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public abstract class ShopMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// This flag is not in the registered field list, so the record accessors neither read nor
        /// write it.
        /// </summary>
        public bool IsNew;

        /// <summary>
        /// Assigned only through SetRepository, so it stays null until that is called.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Returns the product for medal entries and for gold entries whose GoldItem is a product.
        /// Every other case, including a gold entry with a non-product item, yields null.
        /// </summary>
        public ProductMaster GetProductMaster()
        {
            if (Discriminator == ShopMasterType.Medal)
            {
                return ((ShopMasterMedal)this).ProductMaster;
            }
            if (Discriminator == ShopMasterType.Gold && ((ShopMasterGold)this).GoldItem.Discriminator == ShopMasterGoldItemType.Product)
            {
                return ((ShopMasterGoldItemProduct)((ShopMasterGold)this).GoldItem).ProductMaster;
            }
            return null;
        }

        /// <summary>
        /// Medal entries and product gold items use the product's own Price. Any other gold item is
        /// treated as ShopMasterGoldItemNormal and wrapped in a new PriceGold built from its
        /// SellingPrice on every call, so changing the returned object does not change the item.
        /// Other discriminators return null.
        /// </summary>
        public Price GetPrice()
        {
            if (Discriminator == ShopMasterType.Medal)
            {
                return ((ShopMasterMedal)this).ProductMaster.Price;
            }
            if (Discriminator == ShopMasterType.Gold)
            {
                if (((ShopMasterGold)this).GoldItem.Discriminator == ShopMasterGoldItemType.Product)
                    return ((ShopMasterGoldItemProduct)((ShopMasterGold)this).GoldItem).ProductMaster.Price;
                else
                    return new PriceGold(((ShopMasterGoldItemNormal)((ShopMasterGold)this).GoldItem).SellingPrice);
            }
            return null;
        }

        /// <summary>
        /// The base reports Gold and ShopMasterGold returns the same value. The casts in
        /// GetProductMaster and GetPrice rely on each subtype returning its own kind.
        /// </summary>
        public virtual ShopMasterType Discriminator => ShopMasterType.Gold;

        public int Id { get; set; }

        public int Order { get; set; }

        public RewardItem Item { get; set; }

        public SellingType SellingType { get; set; }

        public UnlockConditionDungeon UnlockCondition { get; set; }

        public string Memo { get; set; }

        public ShopMaster(int id = 0, int order = 0, RewardItem item = null, SellingType sellingType = SellingType.Anytime, UnlockConditionDungeon unlockCondition = null, string memo = null)
        {
            Id = id;
            Order = order;
            Item = item;
            SellingType = sellingType;
            UnlockCondition = unlockCondition;
            Memo = memo;
        }

        /// <summary>
        /// Any discriminator other than Medal yields a gold entry. Both kinds start with zero ids,
        /// Anytime selling and null references.
        /// </summary>
        public static ShopMaster New(ShopMasterType disc)
        {
            if (disc == ShopMasterType.Medal)
            {
                return new ShopMasterMedal(0, 0, null, SellingType.Anytime, null, null, 0);
            }
            return new ShopMasterGold(0, 0, null, SellingType.Anytime, null, null, null);
        }

        /// <summary>
        /// Indices 0 to 5 here must match the switch cases below. The entries flagged true are
        /// exactly the ones GetNumber and SetNumber handle: 0, 1 and 3. Registration runs once,
        /// before the type is first used, and lists both subtypes.
        /// </summary>
        static ShopMaster()
        {
            var subTypes = new Type[] { typeof(ShopMasterGold), typeof(ShopMasterMedal) };
            var fields = new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "order", 1, true),
                new RecordFieldInfo(typeof(RewardItem), "item", 2, false),
                new RecordFieldInfo(typeof(SellingType), "selling_type", 3, true),
                new RecordFieldInfo(typeof(UnlockConditionDungeon), "unlock_condition", 4, false),
                new RecordFieldInfo(typeof(string), "memo", 5, false),
            };
            TypeRepository.Register(typeof(ShopMaster), new MergedBaseTypeInfo(typeof(ShopMaster), fields, -1379244297, subTypes, null));
        }

        /// <summary>
        /// Unknown indices return null rather than throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Order;
                case 2: return Item;
                case 3: return SellingType;
                case 4: return UnlockCondition;
                case 5: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only the numeric fields map here, and SellingType goes through its int value. Any other
        /// index gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)Order;
                case 3: return (Number)(int)SellingType;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Each cast unboxes directly, so value must already carry the field's exact type, and a
        /// boxed long for index 0 would throw. An unknown index is ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Order = (int)value; break;
                case 2: Item = (RewardItem)value; break;
                case 3: SellingType = (SellingType)value; break;
                case 4: UnlockCondition = (UnlockConditionDungeon)value; break;
                case 5: Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Mirrors GetNumber: only indices 0, 1 and 3 are written, and other indices are silently
        /// ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Order = (int)value; break;
                case 3: SellingType = (SellingType)(int)value; break;
            }
        }

        /// <summary>
        /// Exposes the int Id as an Identity through IIdentifiable.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();

        protected MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Stores the repository and passes it on to Item and UnlockCondition when they are set.
        /// Both must therefore be assigned before this call if they are to receive it.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (Item != null) DependentExtensions.SetRepository(Item, repository);
            if (UnlockCondition != null) DependentExtensions.SetRepository(UnlockCondition, repository);
        }
    }

    /// <summary>
    /// This gold variant adds GoldItem at index 6. It re-implements the accessor interfaces so that
    /// interface calls on it reach these versions with the extra index.
    /// </summary>
    public class ShopMasterGold : ShopMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null unless Item is a weapon; otherwise Strength plus Item.Value, floored at zero. For
        /// example, 5 + 3 gives 8 and 5 + (-8) gives 0.
        /// </summary>
        public int? Offense => Item.ItemMaster.Type != ItemCategoryType.Weapon ? (int?)null : Math.Max(0, Item.ItemMaster.Strength + Item.Value);

        /// <summary>
        /// Applies the same rule as Offense, but to shields.
        /// </summary>
        public int? Defense => Item.ItemMaster.Type != ItemCategoryType.Shield ? (int?)null : Math.Max(0, Item.ItemMaster.Strength + Item.Value);

        public override ShopMasterType Discriminator => ShopMasterType.Gold;

        public ShopMasterGoldItem GoldItem { get; set; }

        /// <summary>
        /// The parameterless base call first sets every base property to its default, and the body
        /// then overwrites them with the arguments.
        /// </summary>
        public ShopMasterGold(int id = 0, int order = 0, RewardItem item = null, SellingType sellingType = SellingType.Anytime, UnlockConditionDungeon unlockCondition = null, string memo = null, ShopMasterGoldItem goldItem = null)
            : base()
        {
            Id = id;
            Order = order;
            Item = item;
            SellingType = sellingType;
            UnlockCondition = unlockCondition;
            Memo = memo;
            GoldItem = goldItem;
        }

        /// <summary>
        /// Repeats the base layout and appends gold_item at index 6. It registers this type as a
        /// child with discriminator value 0 and a factory that produces an empty instance.
        /// </summary>
        static ShopMasterGold()
        {
            var fields = new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "order", 1, true),
                new RecordFieldInfo(typeof(RewardItem), "item", 2, false),
                new RecordFieldInfo(typeof(SellingType), "selling_type", 3, true),
                new RecordFieldInfo(typeof(UnlockConditionDungeon), "unlock_condition", 4, false),
                new RecordFieldInfo(typeof(string), "memo", 5, false),
                new RecordFieldInfo(typeof(ShopMasterGoldItem), "gold_item", 6, false),
            };
            int? discriminatorValue = 0;
            TypeRepository.Register(typeof(ShopMasterGold), new MergedChildTypeInfo(typeof(ShopMasterGold), fields, -1141813681, () => new ShopMasterGold(0, 0, null, SellingType.Anytime, null, null, null), discriminatorValue, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Order;
                case 2: return Item;
                case 3: return SellingType;
                case 4: return UnlockCondition;
                case 5: return Memo;
                case 6: return GoldItem;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)Order;
                case 3: return (Number)(int)SellingType;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Order = (int)value; break;
                case 2: Item = (RewardItem)value; break;
                case 3: SellingType = (SellingType)value; break;
                case 4: UnlockCondition = (UnlockConditionDungeon)value; break;
                case 5: Memo = (string)value; break;
                case 6: GoldItem = (ShopMasterGoldItem)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Order = (int)value; break;
                case 3: SellingType = (SellingType)(int)value; break;
            }
        }

        /// <summary>
        /// Also passes the repository to GoldItem, which the base version does not know about.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (Item != null) DependentExtensions.SetRepository(Item, repository);
            if (UnlockCondition != null) DependentExtensions.SetRepository(UnlockCondition, repository);
            if (GoldItem != null) DependentExtensions.SetRepository(GoldItem, repository);
        }
    }

    /// <summary>
    /// Holds only a purchase flag. Unlike the other types here, it is not registered and has no
    /// record accessors.
    /// </summary>
    public class ShopMasterCharge
    {
        public bool IsPurchased;

    }
}

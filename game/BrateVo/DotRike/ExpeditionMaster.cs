/*
 * Holds one expedition's master-data row and exposes its 14 fields by index to the generic record
 * layer, in the same shape as EnemyMaster. A field table is registered with TypeRepository from
 * the static constructor, and Get, Set, GetNumber and SetNumber switch on the same indices.
 * SetRepository stores a MasterRepository and hands it to the unlock condition, the one-time
 * lottery table and the reward array. LotteryAbility then uses the stored repository to draw a
 * bonus ability from this record's rank lottery items.
 */
namespace BrateVo.DotRike
{
    using System;
    using WelneLio.Inventories;
    using GeneratedCommon;
    using GeneratedCommon.Dependency;
    using GeneratedCommon.Reflection;
    using GeneratedCommon.Serialization;
    using WelneLio.Randoms;

    public class ExpeditionMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs; LotteryAbility depends on it whenever
        /// BonusAbilityRankLotteryItems is non-null.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Checks the items first, so a record without bonus ability items returns null even before
        /// a repository is set. Otherwise the draw, including how the item master and random source
        /// are used, is delegated to the repository's LotteryAbility with this record's items.
        /// </summary>
        public BonusAbility LotteryAbility(ItemMaster itemMaster, RandomBase random)
        {
            if(this.BonusAbilityRankLotteryItems == null) return null;

            return this._masters.LotteryAbility(BonusAbilityRankLotteryItems, itemMaster, random);
        }

        /// <summary>
        /// Only a Ticket discriminator yields a count, read after casting to RequiredItemTicket;
        /// any other kind gives 0. RequiredItem is dereferenced without a null check, so this
        /// expects it to be set.
        /// </summary>
        public int RequiredTicketCount => (this.RequiredItem.Discriminator == RequiredItemType.Ticket) ? ((RequiredItemTicket)this.RequiredItem).TicketCount : 0;

        public int Id { get; set; }

        public int Order { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int ImageId { get; set; }

        public int MapChipId { get; set; }

        public DungeonBgmType Bgm { get; set; }

        public string UnlockMessage { get; set; }

        public UnlockCondition UnlockCondition { get; set; }

        public RequiredItem RequiredItem { get; set; }

        public JustOnceItemLotteryTable JustOnceItemLotteryTable { get; set; }

        public ItemLottery[] Rewards { get; set; }

        public BonusAbilityRankLotteryItem[] BonusAbilityRankLotteryItems { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// All parameters are optional so the registered parameterless factory can build an empty
        /// record. Bgm defaults to DungeonBgmType.Normal, and every other field defaults to 0 or
        /// null.
        /// </summary>
        public ExpeditionMaster(int id = default(int), int order = default(int), string name = default(string), string description = default(string), int imageId = default(int), int mapChipId = default(int), DungeonBgmType bgm = DungeonBgmType.Normal, string unlockMessage = default(string), UnlockCondition unlockCondition = default(UnlockCondition), RequiredItem requiredItem = default(RequiredItem), JustOnceItemLotteryTable justOnceItemLotteryTable = default(JustOnceItemLotteryTable), ItemLottery[] rewards = default(ItemLottery[]), BonusAbilityRankLotteryItem[] bonusAbilityRankLotteryItems = default(BonusAbilityRankLotteryItem[]), string memo = default(string))
        {
            this.Id = id;
            this.Order = order;
            this.Name = name;
            this.Description = description;
            this.ImageId = imageId;
            this.MapChipId = mapChipId;
            this.Bgm = bgm;
            this.UnlockMessage = unlockMessage;
            this.UnlockCondition = unlockCondition;
            this.RequiredItem = requiredItem;
            this.JustOnceItemLotteryTable = justOnceItemLotteryTable;
            this.Rewards = rewards;
            this.BonusAbilityRankLotteryItems = bonusAbilityRankLotteryItems;
            this.Memo = memo;
        }

        /// <summary>
        /// Registers the 14-entry field table once, before first use of the type. The last flag is
        /// true for exactly indices 0, 1, 4, 5 and 6, the ones the Number accessors handle, and
        /// each index must match the Get and Set switches.
        /// </summary>
        static ExpeditionMaster()
        {
            TypeRepository.Register(typeof(ExpeditionMaster), new ComplexTypeInfo(typeof(ExpeditionMaster), new[]{
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "order", 1, true),
                new RecordFieldInfo(typeof(string), "name", 2, false),
                new RecordFieldInfo(typeof(string), "description", 3, false),
                new RecordFieldInfo(typeof(int), "image_id", 4, true),
                new RecordFieldInfo(typeof(int), "map_chip_id", 5, true),
                new RecordFieldInfo(typeof(DungeonBgmType), "bgm", 6, true),
                new RecordFieldInfo(typeof(string), "unlock_message", 7, false),
                new RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 8, false),
                new RecordFieldInfo(typeof(RequiredItem), "required_item", 9, false),
                new RecordFieldInfo(typeof(JustOnceItemLotteryTable), "just_once_item_lottery_table", 10, false),
                new RecordFieldInfo(typeof(ItemLottery[]), "rewards", 11, false),
                new RecordFieldInfo(typeof(BonusAbilityRankLotteryItem[]), "bonus_ability_rank_lottery_items", 12, false),
                new RecordFieldInfo(typeof(string), "memo", 13, false)
            }, -1692630170, () => new ExpeditionMaster(), null));
        }

        /// <summary>
        /// Unknown indices return null, which looks the same as a null string or object field.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Order;
                case 2: return this.Name;
                case 3: return this.Description;
                case 4: return this.ImageId;
                case 5: return this.MapChipId;
                case 6: return this.Bgm;
                case 7: return this.UnlockMessage;
                case 8: return this.UnlockCondition;
                case 9: return this.RequiredItem;
                case 10: return this.JustOnceItemLotteryTable;
                case 11: return this.Rewards;
                case 12: return this.BonusAbilityRankLotteryItems;
                case 13: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only the int fields and Bgm (cast to Int32) have a numeric view; every other index gives
        /// default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Order;
                case 4: return this.ImageId;
                case 5: return this.MapChipId;
                case 6: return (Int32)this.Bgm;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unboxing casts mean a null value or a mismatched boxed type throws for indices 0, 1, 4,
        /// 5 and 6, while the reference-type fields accept null. Unlisted indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (Int32)value; break;
                case 1: this.Order = (Int32)value; break;
                case 2: this.Name = (String)value; break;
                case 3: this.Description = (String)value; break;
                case 4: this.ImageId = (Int32)value; break;
                case 5: this.MapChipId = (Int32)value; break;
                case 6: this.Bgm = (DungeonBgmType)value; break;
                case 7: this.UnlockMessage = (String)value; break;
                case 8: this.UnlockCondition = (UnlockCondition)value; break;
                case 9: this.RequiredItem = (RequiredItem)value; break;
                case 10: this.JustOnceItemLotteryTable = (JustOnceItemLotteryTable)value; break;
                case 11: this.Rewards = (ItemLottery[])value; break;
                case 12: this.BonusAbilityRankLotteryItems = (BonusAbilityRankLotteryItem[])value; break;
                case 13: this.Memo = (String)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (Int32)value; break;
                case 1: this.Order = (Int32)value; break;
                case 4: this.ImageId = (Int32)value; break;
                case 5: this.MapChipId = (Int32)value; break;
                // Any integer converts to DungeonBgmType, including values with no named member.
                case 6: this.Bgm = (DungeonBgmType)(Int32)value; break;
            }
        }

        /// <summary>
        /// Recomputed from the int Id on each read, so it follows later changes made through Set or
        /// SetNumber.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Stores the repository and forwards it to the nested unlock condition, the one-time
        /// lottery table and the reward array, skipping each one that is null. RequiredItem and
        /// BonusAbilityRankLotteryItems are not passed the repository here.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if(this.UnlockCondition != null) this.UnlockCondition.SetRepository<MasterRepository>(repository);
            if(this.JustOnceItemLotteryTable != null) this.JustOnceItemLotteryTable.SetRepository<MasterRepository>(repository);
            if(this.Rewards != null) this.Rewards.SetRepository(repository);
        }

    }
}

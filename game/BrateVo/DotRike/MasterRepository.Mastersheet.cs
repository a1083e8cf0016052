/*
 * Keeps 27 master tables, each in its own CacheManager, and exposes each one through an IInventory
 * property that overrides MasterRepository. The first two constructors build every manager with
 * the serializer and storage, plus an API fetcher unless the API is null. The other two
 * constructors wrap arrays supplied by the caller and then start loading at once without waiting.
 * Every array that enters a manager passes through With, which gives this repository to any row
 * that implements IDependent<MasterRepository>. LoadAllAsync loads all tables, either all at once
 * or with a concurrency limit, then sets IsLoadCompleted and runs OnLoadAllCompleted. That step
 * links each ProductMaster to the character, dungeon, expedition or shop that refers to it, and
 * throws if nothing does. ClearStorage and ClearMemory call every manager and reset
 * IsLoadCompleted, so another LoadAllAsync is needed after either one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Common;
using GeneratedCommon.Tasks;
using WelneLio.Inventories;
using WelneLio.Storage;
using SystemAsync;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Owns one cache per master table. All 27 managers are assigned in every constructor, so none
    /// of the properties or bulk operations below needs a null check for an unbuilt manager.
    /// </summary>
    public class CacheMasterRepository : MasterRepository
    {
        /// <summary>
        /// One manager per table, assigned only in the constructors. A table added here also has to
        /// be added to every constructor, both LoadAllAsync overloads, ClearStorage and
        /// ClearMemory, because each of them lists the managers by hand.
        /// </summary>
        private WelneLio.Storage.CacheManager<AliasMaster> _Alias;
        private WelneLio.Storage.CacheManager<BonusAbilityLotteryMaster> _BonusAbilityLottery;
        private WelneLio.Storage.CacheManager<CharacterMaster> _Character;
        private WelneLio.Storage.CacheManager<DramaMaster> _Drama;
        private WelneLio.Storage.CacheManager<DungeonMaster> _Dungeon;
        private WelneLio.Storage.CacheManager<EnemyDropItemMaster> _EnemyDropItem;
        private WelneLio.Storage.CacheManager<EnemyMaster> _Enemy;
        private WelneLio.Storage.CacheManager<ExpeditionMaster> _Expedition;
        private WelneLio.Storage.CacheManager<FixedFloorMaster> _FixedFloor;
        private WelneLio.Storage.CacheManager<FloorEnemyMaster> _FloorEnemy;
        private WelneLio.Storage.CacheManager<FloorItemMaster> _FloorItem;
        private WelneLio.Storage.CacheManager<FloorMaster> _Floor;
        private WelneLio.Storage.CacheManager<FloorSettingMaster> _FloorSetting;
        private WelneLio.Storage.CacheManager<FloorTrapMaster> _FloorTrap;
        private WelneLio.Storage.CacheManager<GameSettingMaster> _GameSetting;
        private WelneLio.Storage.CacheManager<GiftMaster> _Gift;
        private WelneLio.Storage.CacheManager<HelpMaster> _Help;
        private WelneLio.Storage.CacheManager<ItemGuideMaster> _ItemGuide;
        private WelneLio.Storage.CacheManager<ItemMaster> _Item;
        private WelneLio.Storage.CacheManager<LanguageMaster> _Language;
        private WelneLio.Storage.CacheManager<PlayerExpMaster> _PlayerExp;
        private WelneLio.Storage.CacheManager<ProductMaster> _Product;
        private WelneLio.Storage.CacheManager<TermDefinitionMaster> _TermDefinition;
        private WelneLio.Storage.CacheManager<TipsMaster> _Tips;
        private WelneLio.Storage.CacheManager<TrapMaster> _Trap;
        private WelneLio.Storage.CacheManager<GalleryMaster> _Gallery;
        private WelneLio.Storage.CacheManager<ShopMaster> _Shop;

        /// <summary>
        /// ProductMasterに対して各派生Masterを解決します。
        /// </summary>
        private bool SetInvertedMaster(ProductMaster master)
        {
            // Searches in a fixed order: characters, then dungeons, then expeditions, then shops.
            // The first match sets one back-reference and returns true, so at most one of the four
            // reference properties is set per call. For example, if product 7 is unlocked by a
            // character and is also sold by a shop, only CharacterMaster is assigned and the shop
            // loop never runs.
            foreach (var ch in Characters)
            {
                // A character with no unlock condition cannot refer to a product. Skipping it here
                // avoids dereferencing null on the next call.
                if (ch.UnlockCondition == null)
                {
                    continue;
                }

                // An unlock condition can also fail to point at a product, which gives null. Such
                // rows are passed over rather than ending the search.
                var p = ch.UnlockCondition.GetUnlockingForProductMaster();
                if (p == null)
                {
                    continue;
                }

                // Matching is by Id and not by object reference, so a product object that the
                // condition returns matches this row whenever their Ids are equal.
                if (master.Id == p.Id)
                {
                    // Only the first character in sequence order whose unlock product has this Id
                    // is recorded. Later characters with the same product are ignored.
                    master.CharacterMaster = ch;
                    return true;
                }
            }

            // Dungeons are checked only when no character matched, and they use the same
            // null-skipping rules as the character loop.
            foreach (var d in Dungeons)
            {
                if (d.UnlockCondition == null)
                {
                    continue;
                }

                var p = d.UnlockCondition.GetUnlockingForProductMaster();
                if (p == null)
                {
                    continue;
                }

                if (master.Id == p.Id)
                {
                    master.DungeonMaster = d;
                    return true;
                }
            }

            // Expeditions are the third source, with the same checks. They are reached only when
            // neither a character nor a dungeon referred to the product.
            foreach (var e in Expeditions)
            {
                if (e.UnlockCondition == null)
                {
                    continue;
                }

                var p = e.UnlockCondition.GetUnlockingForProductMaster();
                if (p == null)
                {
                    continue;
                }

                if (master.Id == p.Id)
                {
                    master.ExpeditionMaster = e;
                    return true;
                }
            }

            // Shops have no unlock condition. Each shop reports its product directly through
            // GetProductMaster, and only a null result is skipped.
            foreach (var s in Shops)
            {
                var p = s.GetProductMaster();
                if (p == null)
                {
                    continue;
                }

                if (master.Id == p.Id)
                {
                    master.ShopMaster = s;
                    return true;
                }
            }
            // No table referred to this product. OnLoadAllCompleted turns this false into an
            // exception.
            return false;
        }

        /// <summary>
        /// Returns the same array it was given, after giving this repository to every element that
        /// implements IDependent&lt;MasterRepository&gt;. Other elements are left as they are. A
        /// null element fails the pattern test and is skipped, but a null array throws
        /// NullReferenceException when the foreach begins.
        /// </summary>
        private T[] With<T>(T[] items)
        {
            // いっこいっこ処理
            foreach (var item in items)
            {
                // SetRepository runs before the array is stored in a manager, so every dependent
                // row can reach the repository as soon as it becomes visible through a property.
                if (item is IDependent<MasterRepository> x) x.SetRepository(this);
            }
            return items;
        }
        /// <summary>
        /// Single-value counterpart of the array overload. A null value fails the type test and is
        /// returned unchanged.
        /// </summary>
        private T With<T>(T item)
        {
            // いっこいっこ処理
            if (item is IDependent<MasterRepository> x) x.SetRepository(this);
            // Returns the same value it was given, so the call can be used inline in a constructor
            // argument.
            return item;
        }

        /// <summary>
        /// 初期化。Apiとの連携、ストレージオブジェクトの指定等を行う。
        /// ApiがnullならAPIとの疎通は行わない。(テスト用)
        /// </summary>
        public CacheMasterRepository(IMasterApi api, IStorage storage, System.Func<string, GetMastersOption> getOption)
            : this(api, storage, new GeneratedCommon.Serialization.Json.JsonSerializerFactory(), getOption) { }

        /// <summary>
        /// 初期化。Apiとの連携、ストレージオブジェクトの指定、シリアライザの指定行う。
        /// ApiがnullならAPIとの疎通は行わない。(テスト用)
        /// </summary>
        public CacheMasterRepository(IMasterApi api, IStorage storage, GeneratedCommon.Serialization.ISerializerFactory serialzier, System.Func<string, GetMastersOption> getOption)
        {
            // If api is null, the manager gets no fetcher and can work only with the serializer
            // and storage. Otherwise the fetcher calls getOption with the string that the manager
            // passes in, at each fetch rather than at construction, and unwraps the response to
            // its Masters array. The lambda x => With(x) lets loaded rows receive this repository,
            // and the last argument is the table's name as a string.
            _Alias = new WelneLio.Storage.CacheManager<AliasMaster>(api == null ? null : new AsyncFunc<string, AliasMaster[]>((opt, ct) => api.GetAliasMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Alias");
            _BonusAbilityLottery = new WelneLio.Storage.CacheManager<BonusAbilityLotteryMaster>(api == null ? null : new AsyncFunc<string, BonusAbilityLotteryMaster[]>((opt, ct) => api.GetBonusAbilityLotteryMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "BonusAbilityLottery");
            // Same pattern as the first manager. Only the API method, the row type and the name
            // change on each of these lines, and each line needs all three to match.
            _Character = new WelneLio.Storage.CacheManager<CharacterMaster>(api == null ? null : new AsyncFunc<string, CharacterMaster[]>((opt, ct) => api.GetCharacterMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Character");
            _Drama = new WelneLio.Storage.CacheManager<DramaMaster>(api == null ? null : new AsyncFunc<string, DramaMaster[]>((opt, ct) => api.GetDramaMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Drama");
            _Dungeon = new WelneLio.Storage.CacheManager<DungeonMaster>(api == null ? null : new AsyncFunc<string, DungeonMaster[]>((opt, ct) => api.GetDungeonMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Dungeon");
            _EnemyDropItem = new WelneLio.Storage.CacheManager<EnemyDropItemMaster>(api == null ? null : new AsyncFunc<string, EnemyDropItemMaster[]>((opt, ct) => api.GetEnemyDropItemMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "EnemyDropItem");
            _Enemy = new WelneLio.Storage.CacheManager<EnemyMaster>(api == null ? null : new AsyncFunc<string, EnemyMaster[]>((opt, ct) => api.GetEnemyMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Enemy");
            _Expedition = new WelneLio.Storage.CacheManager<ExpeditionMaster>(api == null ? null : new AsyncFunc<string, ExpeditionMaster[]>((opt, ct) => api.GetExpeditionMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Expedition");
            _FixedFloor = new WelneLio.Storage.CacheManager<FixedFloorMaster>(api == null ? null : new AsyncFunc<string, FixedFloorMaster[]>((opt, ct) => api.GetFixedFloorMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "FixedFloor");
            _FloorEnemy = new WelneLio.Storage.CacheManager<FloorEnemyMaster>(api == null ? null : new AsyncFunc<string, FloorEnemyMaster[]>((opt, ct) => api.GetFloorEnemyMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "FloorEnemy");
            _FloorItem = new WelneLio.Storage.CacheManager<FloorItemMaster>(api == null ? null : new AsyncFunc<string, FloorItemMaster[]>((opt, ct) => api.GetFloorItemMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "FloorItem");
            _Floor = new WelneLio.Storage.CacheManager<FloorMaster>(api == null ? null : new AsyncFunc<string, FloorMaster[]>((opt, ct) => api.GetFloorMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Floor");
            _FloorSetting = new WelneLio.Storage.CacheManager<FloorSettingMaster>(api == null ? null : new AsyncFunc<string, FloorSettingMaster[]>((opt, ct) => api.GetFloorSettingMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "FloorSetting");
            _FloorTrap = new WelneLio.Storage.CacheManager<FloorTrapMaster>(api == null ? null : new AsyncFunc<string, FloorTrapMaster[]>((opt, ct) => api.GetFloorTrapMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "FloorTrap");
            _GameSetting = new WelneLio.Storage.CacheManager<GameSettingMaster>(api == null ? null : new AsyncFunc<string, GameSettingMaster[]>((opt, ct) => api.GetGameSettingMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "GameSetting");
            _Gift = new WelneLio.Storage.CacheManager<GiftMaster>(api == null ? null : new AsyncFunc<string, GiftMaster[]>((opt, ct) => api.GetGiftMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Gift");
            _Help = new WelneLio.Storage.CacheManager<HelpMaster>(api == null ? null : new AsyncFunc<string, HelpMaster[]>((opt, ct) => api.GetHelpMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Help");
            _ItemGuide = new WelneLio.Storage.CacheManager<ItemGuideMaster>(api == null ? null : new AsyncFunc<string, ItemGuideMaster[]>((opt, ct) => api.GetItemGuideMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "ItemGuide");
            _Item = new WelneLio.Storage.CacheManager<ItemMaster>(api == null ? null : new AsyncFunc<string, ItemMaster[]>((opt, ct) => api.GetItemMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Item");
            _Language = new WelneLio.Storage.CacheManager<LanguageMaster>(api == null ? null : new AsyncFunc<string, LanguageMaster[]>((opt, ct) => api.GetLanguageMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Language");
            _PlayerExp = new WelneLio.Storage.CacheManager<PlayerExpMaster>(api == null ? null : new AsyncFunc<string, PlayerExpMaster[]>((opt, ct) => api.GetPlayerExpMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "PlayerExp");
            // The product table is built like the rest, but OnLoadAllCompleted later requires
            // every product in Products to be referenced by a character, dungeon, expedition or
            // shop.
            _Product = new WelneLio.Storage.CacheManager<ProductMaster>(api == null ? null : new AsyncFunc<string, ProductMaster[]>((opt, ct) => api.GetProductMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Product");
            _TermDefinition = new WelneLio.Storage.CacheManager<TermDefinitionMaster>(api == null ? null : new AsyncFunc<string, TermDefinitionMaster[]>((opt, ct) => api.GetTermDefinitionMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "TermDefinition");
            _Tips = new WelneLio.Storage.CacheManager<TipsMaster>(api == null ? null : new AsyncFunc<string, TipsMaster[]>((opt, ct) => api.GetTipsMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Tips");
            _Trap = new WelneLio.Storage.CacheManager<TrapMaster>(api == null ? null : new AsyncFunc<string, TrapMaster[]>((opt, ct) => api.GetTrapMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Trap");
            _Gallery = new WelneLio.Storage.CacheManager<GalleryMaster>(api == null ? null : new AsyncFunc<string, GalleryMaster[]>((opt, ct) => api.GetGalleryMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Gallery");
            // Shop rows are the last source that SetInvertedMaster checks when it links products
            // back to their owners.
            _Shop = new WelneLio.Storage.CacheManager<ShopMaster>(api == null ? null : new AsyncFunc<string, ShopMaster[]>((opt, ct) => api.GetShopMastersAsync(getOption(opt), ct).OnSuccess(t => t.Masters)), serialzier, x => With(x), storage, "Shop");
        }

        /// <summary>
        /// 直接生成のコンストラクタ。
        /// </summary>
        public CacheMasterRepository(
            AliasMaster[] AliasMaster
            , BonusAbilityLotteryMaster[] BonusAbilityLotteryMaster
            , CharacterMaster[] CharacterMaster
            , DramaMaster[] DramaMaster
            , DungeonMaster[] DungeonMaster
            , EnemyDropItemMaster[] EnemyDropItemMaster
            , EnemyMaster[] EnemyMaster
            , ExpeditionMaster[] ExpeditionMaster
            , FixedFloorMaster[] FixedFloorMaster
            , FloorEnemyMaster[] FloorEnemyMaster
            , FloorItemMaster[] FloorItemMaster
            , FloorMaster[] FloorMaster
            , FloorSettingMaster[] FloorSettingMaster
            , FloorTrapMaster[] FloorTrapMaster
            , GameSettingMaster[] GameSettingMaster
            , GiftMaster[] GiftMaster
            , HelpMaster[] HelpMaster
            , ItemGuideMaster[] ItemGuideMaster
            , ItemMaster[] ItemMaster
            , LanguageMaster[] LanguageMaster
            , PlayerExpMaster[] PlayerExpMaster
            , ProductMaster[] ProductMaster
            , TermDefinitionMaster[] TermDefinitionMaster
            , TipsMaster[] TipsMaster
            , TrapMaster[] TrapMaster
            , GalleryMaster[] GalleryMaster
            , ShopMaster[] ShopMaster
            , object _dummy = null
            )
        {
            // Every array first goes through With so its dependent rows know the repository, and
            // then it becomes the fixed contents of a manager that has no API or storage. A null
            // argument throws here, inside With's foreach.
            _Alias = new WelneLio.Storage.CacheManager<AliasMaster>(With(AliasMaster));
            _BonusAbilityLottery = new WelneLio.Storage.CacheManager<BonusAbilityLotteryMaster>(With(BonusAbilityLotteryMaster));
            _Character = new WelneLio.Storage.CacheManager<CharacterMaster>(With(CharacterMaster));
            _Drama = new WelneLio.Storage.CacheManager<DramaMaster>(With(DramaMaster));
            // Dungeon, character, expedition and shop rows built here are the sources that
            // OnLoadAllCompleted later searches for each product.
            _Dungeon = new WelneLio.Storage.CacheManager<DungeonMaster>(With(DungeonMaster));
            _EnemyDropItem = new WelneLio.Storage.CacheManager<EnemyDropItemMaster>(With(EnemyDropItemMaster));
            _Enemy = new WelneLio.Storage.CacheManager<EnemyMaster>(With(EnemyMaster));
            _Expedition = new WelneLio.Storage.CacheManager<ExpeditionMaster>(With(ExpeditionMaster));
            _FixedFloor = new WelneLio.Storage.CacheManager<FixedFloorMaster>(With(FixedFloorMaster));
            _FloorEnemy = new WelneLio.Storage.CacheManager<FloorEnemyMaster>(With(FloorEnemyMaster));
            _FloorItem = new WelneLio.Storage.CacheManager<FloorItemMaster>(With(FloorItemMaster));
            _Floor = new WelneLio.Storage.CacheManager<FloorMaster>(With(FloorMaster));
            _FloorSetting = new WelneLio.Storage.CacheManager<FloorSettingMaster>(With(FloorSettingMaster));
            _FloorTrap = new WelneLio.Storage.CacheManager<FloorTrapMaster>(With(FloorTrapMaster));
            _GameSetting = new WelneLio.Storage.CacheManager<GameSettingMaster>(With(GameSettingMaster));
            _Gift = new WelneLio.Storage.CacheManager<GiftMaster>(With(GiftMaster));
            _Help = new WelneLio.Storage.CacheManager<HelpMaster>(With(HelpMaster));
            _ItemGuide = new WelneLio.Storage.CacheManager<ItemGuideMaster>(With(ItemGuideMaster));
            _Item = new WelneLio.Storage.CacheManager<ItemMaster>(With(ItemMaster));
            _Language = new WelneLio.Storage.CacheManager<LanguageMaster>(With(LanguageMaster));
            _PlayerExp = new WelneLio.Storage.CacheManager<PlayerExpMaster>(With(PlayerExpMaster));
            // Products passed here must each be referenced by one of the other tables given to
            // this constructor, or the background load started at the end throws.
            _Product = new WelneLio.Storage.CacheManager<ProductMaster>(With(ProductMaster));
            _TermDefinition = new WelneLio.Storage.CacheManager<TermDefinitionMaster>(With(TermDefinitionMaster));
            _Tips = new WelneLio.Storage.CacheManager<TipsMaster>(With(TipsMaster));
            _Trap = new WelneLio.Storage.CacheManager<TrapMaster>(With(TrapMaster));
            _Gallery = new WelneLio.Storage.CacheManager<GalleryMaster>(With(GalleryMaster));
            _Shop = new WelneLio.Storage.CacheManager<ShopMaster>(With(ShopMaster));

            // Loading starts here but is not awaited, so the constructor can return while
            // IsLoadCompleted is still false. Callers that read products' back-references must not
            // assume the linking has run yet.
            LoadAllAsync(MasterVersion.Latest).FireAndForget();
        }
        /// <summary>
        /// 直接生成のコンストラクタ。
        /// </summary>
        public CacheMasterRepository(System.Collections.Generic.IDictionary<string, object> data)
        {
            // Each key is the row type's name, for example "ItemMaster" for the item table. A
            // missing key throws from the dictionary indexer. A value of the wrong type throws
            // InvalidCastException, and a null value casts to null and then throws inside With.
            _Alias = new WelneLio.Storage.CacheManager<AliasMaster>(With((AliasMaster[])data["AliasMaster"]));
            _BonusAbilityLottery = new WelneLio.Storage.CacheManager<BonusAbilityLotteryMaster>(With((BonusAbilityLotteryMaster[])data["BonusAbilityLotteryMaster"]));
            _Character = new WelneLio.Storage.CacheManager<CharacterMaster>(With((CharacterMaster[])data["CharacterMaster"]));
            _Drama = new WelneLio.Storage.CacheManager<DramaMaster>(With((DramaMaster[])data["DramaMaster"]));
            _Dungeon = new WelneLio.Storage.CacheManager<DungeonMaster>(With((DungeonMaster[])data["DungeonMaster"]));
            _EnemyDropItem = new WelneLio.Storage.CacheManager<EnemyDropItemMaster>(With((EnemyDropItemMaster[])data["EnemyDropItemMaster"]));
            _Enemy = new WelneLio.Storage.CacheManager<EnemyMaster>(With((EnemyMaster[])data["EnemyMaster"]));
            _Expedition = new WelneLio.Storage.CacheManager<ExpeditionMaster>(With((ExpeditionMaster[])data["ExpeditionMaster"]));
            _FixedFloor = new WelneLio.Storage.CacheManager<FixedFloorMaster>(With((FixedFloorMaster[])data["FixedFloorMaster"]));
            _FloorEnemy = new WelneLio.Storage.CacheManager<FloorEnemyMaster>(With((FloorEnemyMaster[])data["FloorEnemyMaster"]));
            _FloorItem = new WelneLio.Storage.CacheManager<FloorItemMaster>(With((FloorItemMaster[])data["FloorItemMaster"]));
            _Floor = new WelneLio.Storage.CacheManager<FloorMaster>(With((FloorMaster[])data["FloorMaster"]));
            _FloorSetting = new WelneLio.Storage.CacheManager<FloorSettingMaster>(With((FloorSettingMaster[])data["FloorSettingMaster"]));
            _FloorTrap = new WelneLio.Storage.CacheManager<FloorTrapMaster>(With((FloorTrapMaster[])data["FloorTrapMaster"]));
            _GameSetting = new WelneLio.Storage.CacheManager<GameSettingMaster>(With((GameSettingMaster[])data["GameSettingMaster"]));
            _Gift = new WelneLio.Storage.CacheManager<GiftMaster>(With((GiftMaster[])data["GiftMaster"]));
            _Help = new WelneLio.Storage.CacheManager<HelpMaster>(With((HelpMaster[])data["HelpMaster"]));
            _ItemGuide = new WelneLio.Storage.CacheManager<ItemGuideMaster>(With((ItemGuideMaster[])data["ItemGuideMaster"]));
            _Item = new WelneLio.Storage.CacheManager<ItemMaster>(With((ItemMaster[])data["ItemMaster"]));
            _Language = new WelneLio.Storage.CacheManager<LanguageMaster>(With((LanguageMaster[])data["LanguageMaster"]));
            _PlayerExp = new WelneLio.Storage.CacheManager<PlayerExpMaster>(With((PlayerExpMaster[])data["PlayerExpMaster"]));
            // The product array is cast from the dictionary like the others. Every product in it
            // still needs a referencing character, dungeon, expedition or shop, or the background
            // load throws.
            _Product = new WelneLio.Storage.CacheManager<ProductMaster>(With((ProductMaster[])data["ProductMaster"]));
            _TermDefinition = new WelneLio.Storage.CacheManager<TermDefinitionMaster>(With((TermDefinitionMaster[])data["TermDefinitionMaster"]));
            _Tips = new WelneLio.Storage.CacheManager<TipsMaster>(With((TipsMaster[])data["TipsMaster"]));
            _Trap = new WelneLio.Storage.CacheManager<TrapMaster>(With((TrapMaster[])data["TrapMaster"]));
            _Gallery = new WelneLio.Storage.CacheManager<GalleryMaster>(With((GalleryMaster[])data["GalleryMaster"]));
            _Shop = new WelneLio.Storage.CacheManager<ShopMaster>(With((ShopMaster[])data["ShopMaster"]));

            // As in the array constructor, the load runs in the background. The repository counts
            // as fully loaded only once IsLoadCompleted becomes true.
            LoadAllAsync(MasterVersion.Latest).FireAndForget();
        }

        #region Propertyの実装
        /// <summary>
        /// Alias
        /// </summary>
        public override IInventory<AliasMaster> Alias => _Alias;
        /// <summary>
        /// Aliasのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadAliasAsync(string version, CancellationToken ct = default) => _Alias.Load(version, ct);
        /// <summary>
        /// BonusAbilityLottery
        /// </summary>
        public override IInventory<BonusAbilityLotteryMaster> BonusAbilityLottery => _BonusAbilityLottery;
        /// <summary>
        /// BonusAbilityLotteryのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadBonusAbilityLotteryAsync(string version, CancellationToken ct = default) => _BonusAbilityLottery.Load(version, ct);
        /// <summary>
        /// Character
        /// </summary>
        public override IInventory<CharacterMaster> Character => _Character;
        /// <summary>
        /// Characterのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadCharacterAsync(string version, CancellationToken ct = default) => _Character.Load(version, ct);
        /// <summary>
        /// Drama
        /// </summary>
        public override IInventory<DramaMaster> Drama => _Drama;
        /// <summary>
        /// Dramaのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadDramaAsync(string version, CancellationToken ct = default) => _Drama.Load(version, ct);
        /// <summary>
        /// Dungeon
        /// </summary>
        public override IInventory<DungeonMaster> Dungeon => _Dungeon;
        /// <summary>
        /// Dungeonのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadDungeonAsync(string version, CancellationToken ct = default) => _Dungeon.Load(version, ct);
        /// <summary>
        /// EnemyDropItem
        /// </summary>
        public override IInventory<EnemyDropItemMaster> EnemyDropItem => _EnemyDropItem;
        /// <summary>
        /// EnemyDropItemのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadEnemyDropItemAsync(string version, CancellationToken ct = default) => _EnemyDropItem.Load(version, ct);
        /// <summary>
        /// Enemy
        /// </summary>
        public override IInventory<EnemyMaster> Enemy => _Enemy;
        /// <summary>
        /// Enemyのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadEnemyAsync(string version, CancellationToken ct = default) => _Enemy.Load(version, ct);
        /// <summary>
        /// Expedition
        /// </summary>
        public override IInventory<ExpeditionMaster> Expedition => _Expedition;
        /// <summary>
        /// Expeditionのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadExpeditionAsync(string version, CancellationToken ct = default) => _Expedition.Load(version, ct);
        /// <summary>
        /// FixedFloor
        /// </summary>
        public override IInventory<FixedFloorMaster> FixedFloor => _FixedFloor;
        /// <summary>
        /// FixedFloorのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadFixedFloorAsync(string version, CancellationToken ct = default) => _FixedFloor.Load(version, ct);
        /// <summary>
        /// FloorEnemy
        /// </summary>
        public override IInventory<FloorEnemyMaster> FloorEnemy => _FloorEnemy;
        /// <summary>
        /// FloorEnemyのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadFloorEnemyAsync(string version, CancellationToken ct = default) => _FloorEnemy.Load(version, ct);
        /// <summary>
        /// FloorItem
        /// </summary>
        public override IInventory<FloorItemMaster> FloorItem => _FloorItem;
        /// <summary>
        /// FloorItemのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadFloorItemAsync(string version, CancellationToken ct = default) => _FloorItem.Load(version, ct);
        /// <summary>
        /// Floor
        /// </summary>
        public override IInventory<FloorMaster> Floor => _Floor;
        /// <summary>
        /// Floorのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadFloorAsync(string version, CancellationToken ct = default) => _Floor.Load(version, ct);
        /// <summary>
        /// FloorSetting
        /// </summary>
        public override IInventory<FloorSettingMaster> FloorSetting => _FloorSetting;
        /// <summary>
        /// FloorSettingのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadFloorSettingAsync(string version, CancellationToken ct = default) => _FloorSetting.Load(version, ct);
        /// <summary>
        /// FloorTrap
        /// </summary>
        public override IInventory<FloorTrapMaster> FloorTrap => _FloorTrap;
        /// <summary>
        /// FloorTrapのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadFloorTrapAsync(string version, CancellationToken ct = default) => _FloorTrap.Load(version, ct);
        /// <summary>
        /// GameSetting
        /// </summary>
        public override IInventory<GameSettingMaster> GameSetting => _GameSetting;
        /// <summary>
        /// GameSettingのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadGameSettingAsync(string version, CancellationToken ct = default) => _GameSetting.Load(version, ct);
        /// <summary>
        /// Gift
        /// </summary>
        public override IInventory<GiftMaster> Gift => _Gift;
        /// <summary>
        /// Giftのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadGiftAsync(string version, CancellationToken ct = default) => _Gift.Load(version, ct);
        /// <summary>
        /// Help
        /// </summary>
        public override IInventory<HelpMaster> Help => _Help;
        /// <summary>
        /// Helpのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadHelpAsync(string version, CancellationToken ct = default) => _Help.Load(version, ct);
        /// <summary>
        /// ItemGuide
        /// </summary>
        public override IInventory<ItemGuideMaster> ItemGuide => _ItemGuide;
        /// <summary>
        /// ItemGuideのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadItemGuideAsync(string version, CancellationToken ct = default) => _ItemGuide.Load(version, ct);
        /// <summary>
        /// Item
        /// </summary>
        public override IInventory<ItemMaster> Item => _Item;
        /// <summary>
        /// Itemのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadItemAsync(string version, CancellationToken ct = default) => _Item.Load(version, ct);
        /// <summary>
        /// Language
        /// </summary>
        public override IInventory<LanguageMaster> Language => _Language;
        /// <summary>
        /// Languageのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadLanguageAsync(string version, CancellationToken ct = default) => _Language.Load(version, ct);
        /// <summary>
        /// PlayerExp
        /// </summary>
        public override IInventory<PlayerExpMaster> PlayerExp => _PlayerExp;
        /// <summary>
        /// PlayerExpのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadPlayerExpAsync(string version, CancellationToken ct = default) => _PlayerExp.Load(version, ct);
        /// <summary>
        /// Product(購入等の商品情報)
        /// </summary>
        public override IInventory<ProductMaster> Product => _Product;
        /// <summary>
        /// Productのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadProductAsync(string version, CancellationToken ct = default) => _Product.Load(version, ct);
        /// <summary>
        /// TermDefinition
        /// </summary>
        public override IInventory<TermDefinitionMaster> TermDefinition => _TermDefinition;
        /// <summary>
        /// TermDefinitionのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadTermDefinitionAsync(string version, CancellationToken ct = default) => _TermDefinition.Load(version, ct);
        /// <summary>
        /// Tips
        /// </summary>
        public override IInventory<TipsMaster> Tips => _Tips;
        /// <summary>
        /// Tipsのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadTipsAsync(string version, CancellationToken ct = default) => _Tips.Load(version, ct);
        /// <summary>
        /// Trap
        /// </summary>
        public override IInventory<TrapMaster> Trap => _Trap;
        /// <summary>
        /// Trapのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadTrapAsync(string version, CancellationToken ct = default) => _Trap.Load(version, ct);
        /// <summary>
        /// Gallery
        /// </summary>
        public override IInventory<GalleryMaster> Gallery => _Gallery;
        /// <summary>
        /// Galleryのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadGalleryAsync(string version, CancellationToken ct = default) => _Gallery.Load(version, ct);
        /// <summary>
        /// Shop
        /// </summary>
        public override IInventory<ShopMaster> Shop => _Shop;
        /// <summary>
        /// Shopのマスター情報を読み込み、また、参照用オブジェクトを生成する。
        /// </summary>
        private Task LoadShopAsync(string version, CancellationToken ct = default) => _Shop.Load(version, ct);

        /// <summary>
        /// 全てのマスターがロードされているならtrue
        /// </summary>
        public bool IsLoadCompleted { get; private set; }
        #endregion

        /// <summary>
        /// 全てのマスター情報を読み込む。
        /// </summary>
        /// <param name="versions">読み込むマスターのバージョン情報</param>
        public async Task LoadAllAsync(MasterVersion versions, CancellationToken ct = default)
        {
            // Every Load call starts immediately, and each gets its own version string from
            // versions and the same token. WhenAll waits for all of them. If any load faults or is
            // cancelled, the await throws, so IsLoadCompleted is not set and products are not
            // linked. The trailing Task.CompletedTask finishes at once and does not change the
            // result.
            await Task.WhenAll(
                   LoadAliasAsync(versions.Alias, ct), LoadBonusAbilityLotteryAsync(versions.BonusAbilityLottery, ct), LoadCharacterAsync(versions.Character, ct), LoadDramaAsync(versions.Drama, ct), LoadDungeonAsync(versions.Dungeon, ct), LoadEnemyDropItemAsync(versions.EnemyDropItem, ct), LoadEnemyAsync(versions.Enemy, ct), LoadExpeditionAsync(versions.Expedition, ct), LoadFixedFloorAsync(versions.FixedFloor, ct), LoadFloorEnemyAsync(versions.FloorEnemy, ct), LoadFloorItemAsync(versions.FloorItem, ct), LoadFloorAsync(versions.Floor, ct), LoadFloorSettingAsync(versions.FloorSetting, ct), LoadFloorTrapAsync(versions.FloorTrap, ct), LoadGameSettingAsync(versions.GameSetting, ct), LoadGiftAsync(versions.Gift, ct), LoadHelpAsync(versions.Help, ct), LoadItemGuideAsync(versions.ItemGuide, ct), LoadItemAsync(versions.Item, ct), LoadLanguageAsync(versions.Language, ct), LoadPlayerExpAsync(versions.PlayerExp, ct), LoadProductAsync(versions.Product, ct), LoadTermDefinitionAsync(versions.TermDefinition, ct), LoadTipsAsync(versions.Tips, ct), LoadTrapAsync(versions.Trap, ct), LoadGalleryAsync(versions.Gallery, ct), LoadShopAsync(versions.Shop, ct), Task.CompletedTask
               );
            // The flag is set before the product linking runs. If OnLoadAllCompleted throws,
            // IsLoadCompleted has already been set to true.
            IsLoadCompleted = true;
            // Linking runs only after every table has finished, because SetInvertedMaster reads
            // characters, dungeons, expeditions and shops all at once.
            OnLoadAllCompleted();
        }
        /// <summary>
        /// 全てのマスター情報を読み込む。
        /// </summary>
        /// <param name="versions">読み込むマスターのバージョン情報</param>
        /// <param name="concurrencyLimit">同時アクセス数</param>
        public async Task LoadAllAsync(MasterVersion versions, int concurrencyLimit, CancellationToken ct = default)
        {
            // Unlike the overload above, each load is wrapped in an AsyncAction, so nothing starts
            // until the queue calls the action with its own token. The documented meaning of
            // concurrencyLimit is the number of loads allowed at the same time. For example, a
            // limit of 4 lets at most four of the 27 tables load together.
            TaskQueue tq = new TaskQueue(new AsyncAction[] {
                   new AsyncAction(ct_ => LoadAliasAsync(versions.Alias, ct_)), new AsyncAction(ct_ => LoadBonusAbilityLotteryAsync(versions.BonusAbilityLottery, ct_)), new AsyncAction(ct_ => LoadCharacterAsync(versions.Character, ct_)), new AsyncAction(ct_ => LoadDramaAsync(versions.Drama, ct_)), new AsyncAction(ct_ => LoadDungeonAsync(versions.Dungeon, ct_)), new AsyncAction(ct_ => LoadEnemyDropItemAsync(versions.EnemyDropItem, ct_)), new AsyncAction(ct_ => LoadEnemyAsync(versions.Enemy, ct_)), new AsyncAction(ct_ => LoadExpeditionAsync(versions.Expedition, ct_)), new AsyncAction(ct_ => LoadFixedFloorAsync(versions.FixedFloor, ct_)), new AsyncAction(ct_ => LoadFloorEnemyAsync(versions.FloorEnemy, ct_)), new AsyncAction(ct_ => LoadFloorItemAsync(versions.FloorItem, ct_)), new AsyncAction(ct_ => LoadFloorAsync(versions.Floor, ct_)), new AsyncAction(ct_ => LoadFloorSettingAsync(versions.FloorSetting, ct_)), new AsyncAction(ct_ => LoadFloorTrapAsync(versions.FloorTrap, ct_)), new AsyncAction(ct_ => LoadGameSettingAsync(versions.GameSetting, ct_)), new AsyncAction(ct_ => LoadGiftAsync(versions.Gift, ct_)), new AsyncAction(ct_ => LoadHelpAsync(versions.Help, ct_)), new AsyncAction(ct_ => LoadItemGuideAsync(versions.ItemGuide, ct_)), new AsyncAction(ct_ => LoadItemAsync(versions.Item, ct_)), new AsyncAction(ct_ => LoadLanguageAsync(versions.Language, ct_)), new AsyncAction(ct_ => LoadPlayerExpAsync(versions.PlayerExp, ct_)), new AsyncAction(ct_ => LoadProductAsync(versions.Product, ct_)), new AsyncAction(ct_ => LoadTermDefinitionAsync(versions.TermDefinition, ct_)), new AsyncAction(ct_ => LoadTipsAsync(versions.Tips, ct_)), new AsyncAction(ct_ => LoadTrapAsync(versions.Trap, ct_)), new AsyncAction(ct_ => LoadGalleryAsync(versions.Gallery, ct_)), new AsyncAction(ct_ => LoadShopAsync(versions.Shop, ct_))
                   }, concurrencyLimit
               );
            // The outer token goes to the queue run, and the queue passes a token to each action
            // as ct_. Completion and failure both depend on how Run reports its actions.
            await tq.Run(ct);
            // Same order as the unlimited overload: the flag first, then linking, and only if the
            // queue run did not throw.
            IsLoadCompleted = true;
            OnLoadAllCompleted();
        }

        /// <summary>
        /// 全ての情報がロードし終えた後に呼ばれます
        /// </summary>
        private void OnLoadAllCompleted()
        {
            // Every product must resolve. The first product with no referencing row throws and
            // stops the loop, so products earlier in the sequence keep their links and later ones
            // get none.
            foreach (var p in Products)
            {
                if (SetInvertedMaster(p) == false)
                {
                    // The message includes the failing product's Id, which is needed to trace
                    // which product row lacks a referencing character, dungeon, expedition or
                    // shop.
                    throw new Exception(("ProductMasterの逆引きができませんでした id=" + p.Id));
                }
            }
        }
        /// <summary>
        /// ストレージの情報を削除します。次にロードした際ストレージ参照はありません。
        /// </summary>
        public void ClearStorage()
        {
            // Calls ClearStorage on all 27 managers in turn, so the next load of any table cannot
            // use stored data.
            _Alias.ClearStorage(); _BonusAbilityLottery.ClearStorage(); _Character.ClearStorage(); _Drama.ClearStorage(); _Dungeon.ClearStorage(); _EnemyDropItem.ClearStorage(); _Enemy.ClearStorage(); _Expedition.ClearStorage(); _FixedFloor.ClearStorage(); _FloorEnemy.ClearStorage(); _FloorItem.ClearStorage(); _Floor.ClearStorage(); _FloorSetting.ClearStorage(); _FloorTrap.ClearStorage(); _GameSetting.ClearStorage(); _Gift.ClearStorage(); _Help.ClearStorage(); _ItemGuide.ClearStorage(); _Item.ClearStorage(); _Language.ClearStorage(); _PlayerExp.ClearStorage(); _Product.ClearStorage(); _TermDefinition.ClearStorage(); _Tips.ClearStorage(); _Trap.ClearStorage(); _Gallery.ClearStorage(); _Shop.ClearStorage();
            // The flag is reset even though rows already in memory are not touched here, so anyone
            // reading IsLoadCompleted is sent to reload.
            IsLoadCompleted = false;
        }
        /// <summary>
        /// 読み込み済みのデータを削除します。
        /// </summary>
        public void ClearMemory()
        {
            // Calls ClearMemory on all 27 managers so that already loaded rows are dropped.
            // Reading tables again needs another LoadAllAsync call.
            _Alias.ClearMemory(); _BonusAbilityLottery.ClearMemory(); _Character.ClearMemory(); _Drama.ClearMemory(); _Dungeon.ClearMemory(); _EnemyDropItem.ClearMemory(); _Enemy.ClearMemory(); _Expedition.ClearMemory(); _FixedFloor.ClearMemory(); _FloorEnemy.ClearMemory(); _FloorItem.ClearMemory(); _Floor.ClearMemory(); _FloorSetting.ClearMemory(); _FloorTrap.ClearMemory(); _GameSetting.ClearMemory(); _Gift.ClearMemory(); _Help.ClearMemory(); _ItemGuide.ClearMemory(); _Item.ClearMemory(); _Language.ClearMemory(); _PlayerExp.ClearMemory(); _Product.ClearMemory(); _TermDefinition.ClearMemory(); _Tips.ClearMemory(); _Trap.ClearMemory(); _Gallery.ClearMemory(); _Shop.ClearMemory();
            // The flag is reset to false so no caller treats the emptied repository as loaded.
            IsLoadCompleted = false;
        }
    }
}

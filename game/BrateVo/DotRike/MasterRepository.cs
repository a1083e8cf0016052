/*
 * Builds a read-only store of game master tables and answers lookups against it. LoadAsync fetches
 * 27 serialized byte blobs from a resource provider one after another and deserializes each into
 * an array. It then hands all of the arrays to CacheMasterRepository, which is returned typed as
 * this abstract base. Every typed getter and listing property works through one abstract
 * IInventory property per table. A subclass therefore decides how rows are stored and keyed, and
 * this class only converts keys and forwards calls. The setting properties are typed views over
 * single rows of the game-setting table.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;
using WelneLio.Resource;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Subclasses supply the 27 abstract inventories declared at the end of the class. All the
    /// non-abstract members delegate to those inventories, so an inventory that returns null makes
    /// every getter for its table fail.
    /// </summary>
    public abstract class MasterRepository
    {
        #region static members

        /// <summary>
        /// Each table is awaited to completion before the next one starts, so loading is sequential
        /// and the total time is the sum of all 27 loads. If any load or deserialization throws,
        /// the exception leaves the returned task. No repository is built in that case, and arrays
        /// already read are dropped.
        /// </summary>
        public static async Task<MasterRepository> LoadAsync(IResourceProvider rp,
                                                             ISerializerFactory serializer, 
                                                             CancellationToken ct)
        {
            AliasMaster[] alias;
            // Resource keys repeat the type name on both sides of the dot, as in
            // "AliasMaster.AliasMaster". A new table needs a key in the same form, plus a matching
            // block, constructor argument and inventory property.
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("AliasMaster.AliasMaster")))
            {
                // Deserialization must finish inside the using block, because the MemoryStream is
                // disposed when the block ends.
                alias = serializer.Deserialize<AliasMaster[]>(stream);
            }
            BonusAbilityLotteryMaster[] bonusabilitylottery;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("BonusAbilityLotteryMaster.BonusAbilityLotteryMaster")))
            {
                bonusabilitylottery = serializer.Deserialize<BonusAbilityLotteryMaster[]>(stream);
            }
            CharacterMaster[] character;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("CharacterMaster.CharacterMaster")))
            {
                character = serializer.Deserialize<CharacterMaster[]>(stream);
            }
            DramaMaster[] drama;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("DramaMaster.DramaMaster")))
            {
                drama = serializer.Deserialize<DramaMaster[]>(stream);
            }
            DungeonMaster[] dungeon;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("DungeonMaster.DungeonMaster")))
            {
                dungeon = serializer.Deserialize<DungeonMaster[]>(stream);
            }
            EnemyDropItemMaster[] enemydropitem;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("EnemyDropItemMaster.EnemyDropItemMaster")))
            {
                enemydropitem = serializer.Deserialize<EnemyDropItemMaster[]>(stream);
            }
            EnemyMaster[] enemy;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("EnemyMaster.EnemyMaster")))
            {
                enemy = serializer.Deserialize<EnemyMaster[]>(stream);
            }
            ExpeditionMaster[] expedition;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("ExpeditionMaster.ExpeditionMaster")))
            {
                expedition = serializer.Deserialize<ExpeditionMaster[]>(stream);
            }
            FixedFloorMaster[] fixedfloor;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("FixedFloorMaster.FixedFloorMaster")))
            {
                fixedfloor = serializer.Deserialize<FixedFloorMaster[]>(stream);
            }
            FloorEnemyMaster[] floorenemy;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("FloorEnemyMaster.FloorEnemyMaster")))
            {
                floorenemy = serializer.Deserialize<FloorEnemyMaster[]>(stream);
            }
            FloorItemMaster[] flooritem;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("FloorItemMaster.FloorItemMaster")))
            {
                flooritem = serializer.Deserialize<FloorItemMaster[]>(stream);
            }
            FloorMaster[] floor;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("FloorMaster.FloorMaster")))
            {
                floor = serializer.Deserialize<FloorMaster[]>(stream);
            }
            FloorSettingMaster[] floorsetting;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("FloorSettingMaster.FloorSettingMaster")))
            {
                floorsetting = serializer.Deserialize<FloorSettingMaster[]>(stream);
            }
            FloorTrapMaster[] floortrap;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("FloorTrapMaster.FloorTrapMaster")))
            {
                floortrap = serializer.Deserialize<FloorTrapMaster[]>(stream);
            }
            GameSettingMaster[] gamesetting;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("GameSettingMaster.GameSettingMaster")))
            {
                gamesetting = serializer.Deserialize<GameSettingMaster[]>(stream);
            }
            GiftMaster[] gift;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("GiftMaster.GiftMaster")))
            {
                gift = serializer.Deserialize<GiftMaster[]>(stream);
            }
            HelpMaster[] help;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("HelpMaster.HelpMaster")))
            {
                help = serializer.Deserialize<HelpMaster[]>(stream);
            }
            ItemGuideMaster[] itemguide;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("ItemGuideMaster.ItemGuideMaster")))
            {
                itemguide = serializer.Deserialize<ItemGuideMaster[]>(stream);
            }
            ItemMaster[] item;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("ItemMaster.ItemMaster")))
            {
                item = serializer.Deserialize<ItemMaster[]>(stream);
            }
            LanguageMaster[] language;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("LanguageMaster.LanguageMaster")))
            {
                language = serializer.Deserialize<LanguageMaster[]>(stream);
            }
            PlayerExpMaster[] playerexp;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("PlayerExpMaster.PlayerExpMaster")))
            {
                playerexp = serializer.Deserialize<PlayerExpMaster[]>(stream);
            }
            ProductMaster[] product;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("ProductMaster.ProductMaster")))
            {
                product = serializer.Deserialize<ProductMaster[]>(stream);
            }
            TermDefinitionMaster[] termdefinition;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("TermDefinitionMaster.TermDefinitionMaster")))
            {
                termdefinition = serializer.Deserialize<TermDefinitionMaster[]>(stream);
            }
            TipsMaster[] tips;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("TipsMaster.TipsMaster")))
            {
                tips = serializer.Deserialize<TipsMaster[]>(stream);
            }
            TrapMaster[] trap;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("TrapMaster.TrapMaster")))
            {
                trap = serializer.Deserialize<TrapMaster[]>(stream);
            }
            // Gallery and shop are loaded after trap, so the load order, and the argument order
            // below, is not purely alphabetical.
            GalleryMaster[] gallery;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("GalleryMaster.GalleryMaster")))
            {
                gallery = serializer.Deserialize<GalleryMaster[]>(stream);
            }
            ShopMaster[] shop;
            using (var stream = new MemoryStream(await rp.LoadAsync<byte[]>("ShopMaster.ShopMaster")))
            {
                shop = serializer.Deserialize<ShopMaster[]>(stream);
            }
            // The arrays are passed by position, so their order must match the
            // CacheMasterRepository constructor's parameter list. Swapping two arrays of different
            // element types fails to compile, but the order still has to be kept in step with that
            // constructor.
            return new CacheMasterRepository(alias, bonusabilitylottery, character, drama, dungeon, enemydropitem, enemy, expedition, fixedfloor, floorenemy, flooritem, floor, floorsetting, floortrap, gamesetting, gift, help, itemguide, item, language, playerexp, product, termdefinition, tips, trap, gallery, shop);
        }



        #endregion static members

        #region constructors

        /// <summary>
        /// Protected so that only derived repositories can be created, either through LoadAsync or
        /// by a subclass that fills the inventories in its own way.
        /// </summary>
        protected MasterRepository()
        {
        }

        #endregion constructors

        #region public properties

        /// <summary>
        /// Each setting property looks up one game-setting row by a fixed id and casts it to a
        /// concrete subtype. If the row with that id is of another type, the cast throws
        /// InvalidCastException. If the lookup yields null, the property returns null.
        /// </summary>
        public GameSettingMasterDungeon DungeonSettingMaster
            => (GameSettingMasterDungeon)GetGameSetting(0);

        public GameSettingMasterDrama DramaSettingMaster
            => (GameSettingMasterDrama)GetGameSetting(1);

        public GameSettingMasterStorehouse StorehouseSettingMaster
            => (GameSettingMasterStorehouse)GetGameSetting(2);

        public GameSettingMasterGifts GiftSettingMaster
            => (GameSettingMasterGifts)GetGameSetting(6);

        public GameSettingMasterOptionMenu OptionMenuSettingMaster
            => (GameSettingMasterOptionMenu)GetGameSetting(7);

        public GameSettingMasterGallerySetting GallerySettingMaster
            => (GameSettingMasterGallerySetting)GetGameSetting(8);

        /// <summary>
        /// The ids used by these properties are 0, 1, 2, 6, 7, 8 and 9; no property here reads ids
        /// 3 to 5. The subtype each property casts to must stay paired with its id.
        /// </summary>
        public GameSettingMasterSteamEnemyCollectionBookAchievements SteamEnemyCollectionBookAchievementsSettingMaster
            => (GameSettingMasterSteamEnemyCollectionBookAchievements)GetGameSetting(9);

        #region repository

        #region AliasMaster

        /// <summary>
        /// Nullable-key overload: the key goes through ToIdentity and then to the Identity
        /// overload. Every table below follows the same two-step pattern, so a change to key
        /// handling belongs in ToIdentity, not in each getter.
        /// </summary>
        public AliasMaster GetAlias(int? id) => GetAlias(id.ToIdentity());

        /// <summary>
        /// The result is whatever the Alias inventory's GetItem returns for the key; this method
        /// adds no check or fallback of its own.
        /// </summary>
        public AliasMaster GetAlias(Identity id)
        {
            var item = Alias.GetItem(id);
            return item;
        }

        /// <summary>
        /// Lists the rows exactly as the inventory's Items exposes them, with no filtering or
        /// sorting added here.
        /// </summary>
        public IEnumerable<AliasMaster> Aliass => Alias.Items;

        #endregion AliasMaster

        #region BonusAbilityLotteryMaster

        /// <summary>
        /// This table is keyed by ItemCategoryType? rather than int?, so callers pass the category
        /// value, which is converted through ToIdentity.
        /// </summary>
        public BonusAbilityLotteryMaster GetBonusAbilityLottery(ItemCategoryType? id) => GetBonusAbilityLottery(id.ToIdentity());

        public BonusAbilityLotteryMaster GetBonusAbilityLottery(Identity id)
        {
            var item = BonusAbilityLottery.GetItem(id);
            return item;
        }

        public IEnumerable<BonusAbilityLotteryMaster> BonusAbilityLotterys => BonusAbilityLottery.Items;

        #endregion BonusAbilityLotteryMaster

        #region CharacterMaster

        public CharacterMaster GetCharacter(int? id) => GetCharacter(id.ToIdentity());

        public CharacterMaster GetCharacter(Identity id)
        {
            var item = Character.GetItem(id);
            return item;
        }

        public IEnumerable<CharacterMaster> Characters => Character.Items;

        #endregion CharacterMaster

        #region DramaMaster

        public DramaMaster GetDrama(int? id) => GetDrama(id.ToIdentity());

        public DramaMaster GetDrama(Identity id)
        {
            var item = Drama.GetItem(id);
            return item;
        }

        public IEnumerable<DramaMaster> Dramas => Drama.Items;

        #endregion DramaMaster

        #region DungeonMaster

        public DungeonMaster GetDungeon(int? id) => GetDungeon(id.ToIdentity());

        public DungeonMaster GetDungeon(Identity id)
        {
            var item = Dungeon.GetItem(id);
            return item;
        }

        public IEnumerable<DungeonMaster> Dungeons => Dungeon.Items;

        #endregion DungeonMaster

        #region EnemyDropItemMaster

        public EnemyDropItemMaster GetEnemyDropItem(int? id) => GetEnemyDropItem(id.ToIdentity());

        public EnemyDropItemMaster GetEnemyDropItem(Identity id)
        {
            var item = EnemyDropItem.GetItem(id);
            return item;
        }

        public IEnumerable<EnemyDropItemMaster> EnemyDropItems => EnemyDropItem.Items;

        #endregion EnemyDropItemMaster

        #region EnemyMaster

        public EnemyMaster GetEnemy(int? id) => GetEnemy(id.ToIdentity());

        public EnemyMaster GetEnemy(Identity id)
        {
            var item = Enemy.GetItem(id);
            return item;
        }

        public IEnumerable<EnemyMaster> Enemys => Enemy.Items;

        #endregion EnemyMaster

        #region ExpeditionMaster

        public ExpeditionMaster GetExpedition(int? id) => GetExpedition(id.ToIdentity());

        public ExpeditionMaster GetExpedition(Identity id)
        {
            var item = Expedition.GetItem(id);
            return item;
        }

        public IEnumerable<ExpeditionMaster> Expeditions => Expedition.Items;

        #endregion ExpeditionMaster

        #region FixedFloorMaster

        public FixedFloorMaster GetFixedFloor(int? id) => GetFixedFloor(id.ToIdentity());

        public FixedFloorMaster GetFixedFloor(Identity id)
        {
            var item = FixedFloor.GetItem(id);
            return item;
        }

        public IEnumerable<FixedFloorMaster> FixedFloors => FixedFloor.Items;

        #endregion FixedFloorMaster

        #region FloorEnemyMaster

        public FloorEnemyMaster GetFloorEnemy(int? id) => GetFloorEnemy(id.ToIdentity());

        public FloorEnemyMaster GetFloorEnemy(Identity id)
        {
            var item = FloorEnemy.GetItem(id);
            return item;
        }

        public IEnumerable<FloorEnemyMaster> FloorEnemys => FloorEnemy.Items;

        #endregion FloorEnemyMaster

        #region FloorItemMaster

        public FloorItemMaster GetFloorItem(int? id) => GetFloorItem(id.ToIdentity());

        public FloorItemMaster GetFloorItem(Identity id)
        {
            var item = FloorItem.GetItem(id);
            return item;
        }

        public IEnumerable<FloorItemMaster> FloorItems => FloorItem.Items;

        #endregion FloorItemMaster

        #region FloorMaster

        public FloorMaster GetFloor(int? id) => GetFloor(id.ToIdentity());

        public FloorMaster GetFloor(Identity id)
        {
            var item = Floor.GetItem(id);
            return item;
        }

        public IEnumerable<FloorMaster> Floors => Floor.Items;

        #endregion FloorMaster

        #region FloorSettingMaster

        public FloorSettingMaster GetFloorSetting(int? id) => GetFloorSetting(id.ToIdentity());

        public FloorSettingMaster GetFloorSetting(Identity id)
        {
            var item = FloorSetting.GetItem(id);
            return item;
        }

        public IEnumerable<FloorSettingMaster> FloorSettings => FloorSetting.Items;

        #endregion FloorSettingMaster

        #region FloorTrapMaster

        public FloorTrapMaster GetFloorTrap(int? id) => GetFloorTrap(id.ToIdentity());

        public FloorTrapMaster GetFloorTrap(Identity id)
        {
            var item = FloorTrap.GetItem(id);
            return item;
        }

        public IEnumerable<FloorTrapMaster> FloorTraps => FloorTrap.Items;

        #endregion FloorTrapMaster

        #region GameSettingMaster

        /// <summary>
        /// The setting properties above resolve their rows through this overload, using literal int
        /// ids.
        /// </summary>
        public GameSettingMaster GetGameSetting(int? id) => GetGameSetting(id.ToIdentity());

        public GameSettingMaster GetGameSetting(Identity id)
        {
            var item = GameSetting.GetItem(id);
            return item;
        }

        public IEnumerable<GameSettingMaster> GameSettings => GameSetting.Items;

        #endregion GameSettingMaster

        #region GiftMaster

        public GiftMaster GetGift(int? id) => GetGift(id.ToIdentity());

        public GiftMaster GetGift(Identity id)
        {
            var item = Gift.GetItem(id);
            return item;
        }

        public IEnumerable<GiftMaster> Gifts => Gift.Items;

        #endregion GiftMaster

        #region HelpMaster

        public HelpMaster GetHelp(int? id) => GetHelp(id.ToIdentity());

        public HelpMaster GetHelp(Identity id)
        {
            var item = Help.GetItem(id);
            return item;
        }

        public IEnumerable<HelpMaster> Helps => Help.Items;

        #endregion HelpMaster

        #region ItemGuideMaster

        public ItemGuideMaster GetItemGuide(int? id) => GetItemGuide(id.ToIdentity());

        public ItemGuideMaster GetItemGuide(Identity id)
        {
            var item = ItemGuide.GetItem(id);
            return item;
        }

        public IEnumerable<ItemGuideMaster> ItemGuides => ItemGuide.Items;

        #endregion ItemGuideMaster

        #region ItemMaster

        /// <summary>
        /// GetItem here is the repository's own ItemMaster lookup. The body of the Identity
        /// overload calls GetItem on the Item inventory, which is the inventory's method and not
        /// this one, so it does not recurse.
        /// </summary>
        public ItemMaster GetItem(int? id) => GetItem(id.ToIdentity());

        public ItemMaster GetItem(Identity id)
        {
            var item = Item.GetItem(id);
            return item;
        }

        public IEnumerable<ItemMaster> Items => Item.Items;

        #endregion ItemMaster

        #region LanguageMaster

        /// <summary>
        /// Language rows are keyed by LanguageCode? and not by a numeric id.
        /// </summary>
        public LanguageMaster GetLanguage(LanguageCode? id) => GetLanguage(id.ToIdentity());

        public LanguageMaster GetLanguage(Identity id)
        {
            var item = Language.GetItem(id);
            return item;
        }

        public IEnumerable<LanguageMaster> Languages => Language.Items;

        #endregion LanguageMaster

        #region PlayerExpMaster

        public PlayerExpMaster GetPlayerExp(int? id) => GetPlayerExp(id.ToIdentity());

        public PlayerExpMaster GetPlayerExp(Identity id)
        {
            var item = PlayerExp.GetItem(id);
            return item;
        }

        public IEnumerable<PlayerExpMaster> PlayerExps => PlayerExp.Items;

        #endregion PlayerExpMaster

        #region ProductMaster

        public ProductMaster GetProduct(int? id) => GetProduct(id.ToIdentity());

        public ProductMaster GetProduct(Identity id)
        {
            var item = Product.GetItem(id);
            return item;
        }

        public IEnumerable<ProductMaster> Products => Product.Items;

        #endregion ProductMaster

        #region TermDefinitionMaster

        /// <summary>
        /// Term definitions are the only table with a string key here; it goes through the same
        /// ToIdentity conversion as the other key types.
        /// </summary>
        public TermDefinitionMaster GetTermDefinition(string id) => GetTermDefinition(id.ToIdentity());

        public TermDefinitionMaster GetTermDefinition(Identity id)
        {
            var item = TermDefinition.GetItem(id);
            return item;
        }

        public IEnumerable<TermDefinitionMaster> TermDefinitions => TermDefinition.Items;

        #endregion TermDefinitionMaster

        #region TipsMaster

        public TipsMaster GetTips(int? id) => GetTips(id.ToIdentity());

        public TipsMaster GetTips(Identity id)
        {
            var item = Tips.GetItem(id);
            return item;
        }

        public IEnumerable<TipsMaster> Tipss => Tips.Items;

        #endregion TipsMaster

        #region TrapMaster

        public TrapMaster GetTrap(int? id) => GetTrap(id.ToIdentity());

        public TrapMaster GetTrap(Identity id)
        {
            var item = Trap.GetItem(id);
            return item;
        }

        public IEnumerable<TrapMaster> Traps => Trap.Items;

        #endregion TrapMaster

        #region GalleryMaster

        public GalleryMaster GetGallery(int? id) => GetGallery(id.ToIdentity());

        public GalleryMaster GetGallery(Identity id)
        {
            var item = Gallery.GetItem(id);
            return item;
        }

        public IEnumerable<GalleryMaster> Gallerys => Gallery.Items;

        #endregion GalleryMaster

        #region ShopMaster

        public ShopMaster GetShop(int? id) => GetShop(id.ToIdentity());

        public ShopMaster GetShop(Identity id)
        {
            var item = Shop.GetItem(id);
            return item;
        }

        public IEnumerable<ShopMaster> Shops => Shop.Items;

        #endregion ShopMaster

        /// <summary>
        /// Each inventory below backs exactly one Get pair and one listing property above. The
        /// names must match the table names used in those members.
        /// </summary>
        public abstract IInventory<AliasMaster> Alias { get; }
        public abstract IInventory<BonusAbilityLotteryMaster> BonusAbilityLottery { get; }
        public abstract IInventory<CharacterMaster> Character { get; }
        public abstract IInventory<DramaMaster> Drama { get; }
        public abstract IInventory<DungeonMaster> Dungeon { get; }
        public abstract IInventory<EnemyDropItemMaster> EnemyDropItem { get; }
        public abstract IInventory<EnemyMaster> Enemy { get; }
        public abstract IInventory<ExpeditionMaster> Expedition { get; }
        public abstract IInventory<FixedFloorMaster> FixedFloor { get; }
        public abstract IInventory<FloorEnemyMaster> FloorEnemy { get; }
        public abstract IInventory<FloorItemMaster> FloorItem { get; }
        public abstract IInventory<FloorMaster> Floor { get; }
        public abstract IInventory<FloorSettingMaster> FloorSetting { get; }
        public abstract IInventory<FloorTrapMaster> FloorTrap { get; }
        /// <summary>
        /// GameSetting also backs the typed setting properties, so its rows for ids 0 to 2 and 6 to
        /// 9 must be of the subtypes those properties cast to.
        /// </summary>
        public abstract IInventory<GameSettingMaster> GameSetting { get; }
        public abstract IInventory<GiftMaster> Gift { get; }
        public abstract IInventory<HelpMaster> Help { get; }
        public abstract IInventory<ItemGuideMaster> ItemGuide { get; }
        public abstract IInventory<ItemMaster> Item { get; }
        public abstract IInventory<LanguageMaster> Language { get; }
        public abstract IInventory<PlayerExpMaster> PlayerExp { get; }
        public abstract IInventory<ProductMaster> Product { get; }
        public abstract IInventory<TermDefinitionMaster> TermDefinition { get; }
        public abstract IInventory<TipsMaster> Tips { get; }
        public abstract IInventory<TrapMaster> Trap { get; }
        public abstract IInventory<GalleryMaster> Gallery { get; }
        /// <summary>
        /// Shop is the last of the 27 inventories, matching the final argument passed to
        /// CacheMasterRepository in LoadAsync.
        /// </summary>
        public abstract IInventory<ShopMaster> Shop { get; }

        #endregion repository

        #endregion public properties
    }
}

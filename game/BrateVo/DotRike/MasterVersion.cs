/*
 * Holds one string per named entry, 27 in all, and exposes each one by a numeric field index
 * through the record accessor interfaces so it can be read and written by position. The static
 * constructor registers the field names and indices with TypeRepository, and Get and Set mirror
 * that table case for case. It also registers a factory that yields an all-null instance for Set
 * to fill. Equals and GetHashCode compare by value over every field, and Latest supplies a fresh
 * instance with every field set to the empty string.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Not sealed and fully mutable, since every property has a public setter. An instance used as
    /// a dictionary key must not be changed afterwards, because GetHashCode reads the current field
    /// values.
    /// </summary>
    public class MasterVersion : IRecordAccessor, IRecordNumberAccessor, IEquatable<MasterVersion>
    {
        /// <summary>
        /// Each property may be null; an instance built by the registered factory starts with all
        /// 27 null until Set fills them.
        /// </summary>
        public string Drama { get; set; }
        public string Dungeon { get; set; }
        public string EnemyDropItem { get; set; }
        public string Enemy { get; set; }
        public string FloorEnemy { get; set; }
        public string FloorItem { get; set; }
        public string Floor { get; set; }
        public string FloorSetting { get; set; }
        public string FloorTrap { get; set; }
        public string GameSetting { get; set; }
        public string ItemGuide { get; set; }
        public string Item { get; set; }
        public string PlayerExp { get; set; }
        public string Trap { get; set; }
        public string Character { get; set; }
        public string TermDefinition { get; set; }
        public string Expedition { get; set; }
        public string Product { get; set; }
        public string Language { get; set; }
        public string FixedFloor { get; set; }
        public string Alias { get; set; }
        public string Shop { get; set; }
        public string BonusAbilityLottery { get; set; }
        public string Tips { get; set; }
        public string Help { get; set; }
        public string Gift { get; set; }
        public string Gallery { get; set; }

        /// <summary>
        /// Every parameter defaults to null, so new MasterVersion() gives an instance whose fields
        /// are all null. Both the registered factory and the Latest getter call this constructor
        /// with no arguments.
        /// </summary>
        public MasterVersion(
            string drama = null,
            string dungeon = null,
            string enemyDropItem = null,
            string enemy = null,
            string floorEnemy = null,
            string floorItem = null,
            string floor = null,
            string floorSetting = null,
            string floorTrap = null,
            string gameSetting = null,
            string itemGuide = null,
            string item = null,
            string playerExp = null,
            string trap = null,
            string character = null,
            string termDefinition = null,
            string expedition = null,
            string product = null,
            string language = null,
            string fixedFloor = null,
            string @alias = null,
            string shop = null,
            string bonusAbilityLottery = null,
            string tips = null,
            string help = null,
            string gift = null,
            string gallery = null)
        {
            Drama = drama;
            Dungeon = dungeon;
            EnemyDropItem = enemyDropItem;
            Enemy = enemy;
            FloorEnemy = floorEnemy;
            FloorItem = floorItem;
            Floor = floor;
            FloorSetting = floorSetting;
            FloorTrap = floorTrap;
            GameSetting = gameSetting;
            ItemGuide = itemGuide;
            Item = item;
            PlayerExp = playerExp;
            Trap = trap;
            Character = character;
            TermDefinition = termDefinition;
            Expedition = expedition;
            Product = product;
            Language = language;
            FixedFloor = fixedFloor;
            Alias = @alias;
            Shop = shop;
            BonusAbilityLottery = bonusAbilityLottery;
            Tips = tips;
            Help = help;
            Gift = gift;
            Gallery = gallery;
        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member such as Latest is
        /// used. The index in each RecordFieldInfo is the key that Get and Set switch on, so adding
        /// or reordering a field means changing this table and both switches together. For example,
        /// index 2 is enemy_drop_item here and EnemyDropItem in both switches.
        /// </summary>
        static MasterVersion()
        {
            // The delegate is the factory handed to the registry; it calls the constructor with
            // all defaults, so a record built this way starts with every field null. The integer
            // before it is passed through unchanged, and getAccessor is null.
            TypeRepository.Register(typeof(MasterVersion), new ComplexTypeInfo(typeof(MasterVersion),
                new RecordFieldInfo[]
                {
                    new RecordFieldInfo(typeof(String), "drama", 0),
                    new RecordFieldInfo(typeof(String), "dungeon", 1),
                    new RecordFieldInfo(typeof(String), "enemy_drop_item", 2),
                    new RecordFieldInfo(typeof(String), "enemy", 3),
                    new RecordFieldInfo(typeof(String), "floor_enemy", 4),
                    new RecordFieldInfo(typeof(String), "floor_item", 5),
                    new RecordFieldInfo(typeof(String), "floor", 6),
                    new RecordFieldInfo(typeof(String), "floor_setting", 7),
                    new RecordFieldInfo(typeof(String), "floor_trap", 8),
                    new RecordFieldInfo(typeof(String), "game_setting", 9),
                    new RecordFieldInfo(typeof(String), "item_guide", 10),
                    new RecordFieldInfo(typeof(String), "item", 11),
                    new RecordFieldInfo(typeof(String), "player_exp", 12),
                    new RecordFieldInfo(typeof(String), "trap", 13),
                    new RecordFieldInfo(typeof(String), "character", 14),
                    new RecordFieldInfo(typeof(String), "term_definition", 15),
                    new RecordFieldInfo(typeof(String), "expedition", 16),
                    new RecordFieldInfo(typeof(String), "product", 17),
                    new RecordFieldInfo(typeof(String), "language", 18),
                    new RecordFieldInfo(typeof(String), "fixed_floor", 19),
                    new RecordFieldInfo(typeof(String), "alias", 20),
                    new RecordFieldInfo(typeof(String), "shop", 21),
                    new RecordFieldInfo(typeof(String), "bonus_ability_lottery", 22),
                    new RecordFieldInfo(typeof(String), "tips", 23),
                    new RecordFieldInfo(typeof(String), "help", 24),
                    new RecordFieldInfo(typeof(String), "gift", 25),
                    new RecordFieldInfo(typeof(String), "gallery", 26),
                }, 1831434290, delegate { return new MasterVersion(); }, getAccessor: null)
            );
        }

        /// <summary>
        /// Maps an index from the registered table to its property; for example, Get(20) returns
        /// Alias. Indices outside 0 to 26, negative ones included, fall to the default branch and
        /// return null. Callers cannot tell that apart from a field that is itself null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Drama;
                case 1: return Dungeon;
                case 2: return EnemyDropItem;
                case 3: return Enemy;
                case 4: return FloorEnemy;
                case 5: return FloorItem;
                case 6: return Floor;
                case 7: return FloorSetting;
                case 8: return FloorTrap;
                case 9: return GameSetting;
                case 10: return ItemGuide;
                case 11: return Item;
                case 12: return PlayerExp;
                case 13: return Trap;
                case 14: return Character;
                case 15: return TermDefinition;
                case 16: return Expedition;
                case 17: return Product;
                case 18: return Language;
                case 19: return FixedFloor;
                case 20: return Alias;
                case 21: return Shop;
                case 22: return BonusAbilityLottery;
                case 23: return Tips;
                case 24: return Help;
                case 25: return Gift;
                case 26: return Gallery;
                default: return default(object);
            }
        }

        /// <summary>
        /// No field of this type is numeric, so every index, in range or not, yields
        /// default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        /// <summary>
        /// Write side of Get, using the same index map. The cast lets null through and throws
        /// InvalidCastException for any non-string value, leaving the field unchanged. An index
        /// outside 0 to 26 matches no case and is ignored without error.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Drama = (string)value; break;
                case 1: Dungeon = (string)value; break;
                case 2: EnemyDropItem = (string)value; break;
                case 3: Enemy = (string)value; break;
                case 4: FloorEnemy = (string)value; break;
                case 5: FloorItem = (string)value; break;
                case 6: Floor = (string)value; break;
                case 7: FloorSetting = (string)value; break;
                case 8: FloorTrap = (string)value; break;
                case 9: GameSetting = (string)value; break;
                case 10: ItemGuide = (string)value; break;
                case 11: Item = (string)value; break;
                case 12: PlayerExp = (string)value; break;
                case 13: Trap = (string)value; break;
                case 14: Character = (string)value; break;
                case 15: TermDefinition = (string)value; break;
                case 16: Expedition = (string)value; break;
                case 17: Product = (string)value; break;
                case 18: Language = (string)value; break;
                case 19: FixedFloor = (string)value; break;
                case 20: Alias = (string)value; break;
                case 21: Shop = (string)value; break;
                case 22: BonusAbilityLottery = (string)value; break;
                case 23: Tips = (string)value; break;
                case 24: Help = (string)value; break;
                case 25: Gift = (string)value; break;
                case 26: Gallery = (string)value; break;
            }
        }

        /// <summary>
        /// Empty because there are no numeric fields, so any call does nothing.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }

        /// <summary>
        /// XORs the hashes of all non-null fields, and a null field adds nothing, which matches
        /// Equals treating two nulls as equal. XOR ignores order and cancels pairs: if Drama and
        /// Enemy hold the same string, their hashes cancel, and swapping the values of Drama and
        /// Dungeon leaves the hash unchanged. Equal instances always hash equally, but such
        /// collisions between different instances are possible. For Latest, 27 equal hashes are
        /// XORed; 27 is odd, so the result equals the hash of one empty string.
        /// </summary>
        public override int GetHashCode()
        {
            int ret = 0;

            if (!object.ReferenceEquals(Alias, null)) ret ^= Alias.GetHashCode();
            if (!object.ReferenceEquals(BonusAbilityLottery, null)) ret ^= BonusAbilityLottery.GetHashCode();
            if (!object.ReferenceEquals(Character, null)) ret ^= Character.GetHashCode();
            if (!object.ReferenceEquals(Drama, null)) ret ^= Drama.GetHashCode();
            if (!object.ReferenceEquals(Dungeon, null)) ret ^= Dungeon.GetHashCode();
            if (!object.ReferenceEquals(EnemyDropItem, null)) ret ^= EnemyDropItem.GetHashCode();
            if (!object.ReferenceEquals(Enemy, null)) ret ^= Enemy.GetHashCode();
            if (!object.ReferenceEquals(Expedition, null)) ret ^= Expedition.GetHashCode();
            if (!object.ReferenceEquals(FixedFloor, null)) ret ^= FixedFloor.GetHashCode();
            if (!object.ReferenceEquals(FloorEnemy, null)) ret ^= FloorEnemy.GetHashCode();
            if (!object.ReferenceEquals(FloorItem, null)) ret ^= FloorItem.GetHashCode();
            if (!object.ReferenceEquals(Floor, null)) ret ^= Floor.GetHashCode();
            if (!object.ReferenceEquals(FloorSetting, null)) ret ^= FloorSetting.GetHashCode();
            if (!object.ReferenceEquals(FloorTrap, null)) ret ^= FloorTrap.GetHashCode();
            if (!object.ReferenceEquals(GameSetting, null)) ret ^= GameSetting.GetHashCode();
            if (!object.ReferenceEquals(Gift, null)) ret ^= Gift.GetHashCode();
            if (!object.ReferenceEquals(Help, null)) ret ^= Help.GetHashCode();
            if (!object.ReferenceEquals(ItemGuide, null)) ret ^= ItemGuide.GetHashCode();
            if (!object.ReferenceEquals(Item, null)) ret ^= Item.GetHashCode();
            if (!object.ReferenceEquals(Language, null)) ret ^= Language.GetHashCode();
            if (!object.ReferenceEquals(PlayerExp, null)) ret ^= PlayerExp.GetHashCode();
            if (!object.ReferenceEquals(Product, null)) ret ^= Product.GetHashCode();
            if (!object.ReferenceEquals(TermDefinition, null)) ret ^= TermDefinition.GetHashCode();
            if (!object.ReferenceEquals(Tips, null)) ret ^= Tips.GetHashCode();
            if (!object.ReferenceEquals(Trap, null)) ret ^= Trap.GetHashCode();
            if (!object.ReferenceEquals(Gallery, null)) ret ^= Gallery.GetHashCode();
            if (!object.ReferenceEquals(Shop, null)) ret ^= Shop.GetHashCode();

            return ret;
        }

        /// <summary>
        /// Returns false for null or for any object that is not a MasterVersion, and otherwise
        /// defers to the typed overload. The as cast also accepts a subclass instance, since the
        /// class is not sealed.
        /// </summary>
        public override bool Equals(object obj)
        {
            var another = obj as MasterVersion;
            if (another == null) return false;
            return Equals(another);
        }

        /// <summary>
        /// The == on other compares references, as no operator is declared on this class. Each
        /// field is then compared with string ==, an ordinal value comparison in which null equals
        /// only null, so a null field never equals an empty one. The chain stops at the first
        /// mismatch.
        /// </summary>
        public bool Equals(MasterVersion other)
        {
            if (other == null) return false;

            return this.Alias == other.Alias
                && this.BonusAbilityLottery == other.BonusAbilityLottery
                && this.Character == other.Character
                && this.Drama == other.Drama
                && this.Dungeon == other.Dungeon
                && this.EnemyDropItem == other.EnemyDropItem
                && this.Enemy == other.Enemy
                && this.Expedition == other.Expedition
                && this.FixedFloor == other.FixedFloor
                && this.FloorEnemy == other.FloorEnemy
                && this.FloorItem == other.FloorItem
                && this.Floor == other.Floor
                && this.FloorSetting == other.FloorSetting
                && this.FloorTrap == other.FloorTrap
                && this.GameSetting == other.GameSetting
                && this.Gift == other.Gift
                && this.Help == other.Help
                && this.ItemGuide == other.ItemGuide
                && this.Item == other.Item
                && this.Language == other.Language
                && this.PlayerExp == other.PlayerExp
                && this.Product == other.Product
                && this.TermDefinition == other.TermDefinition
                && this.Tips == other.Tips
                && this.Trap == other.Trap
                && this.Gallery == other.Gallery
                && this.Shop == other.Shop;
        }

        /// <summary>
        /// Builds a new instance on every get, so a caller may modify the result without affecting
        /// later reads. Every field is the empty string rather than null. As a result, Latest never
        /// equals an instance made by the parameterless constructor, while any two results of
        /// Latest equal each other.
        /// </summary>
        public static MasterVersion Latest
        {
            get
            {
                var emptyString = "";
                return new MasterVersion
                {
                    Alias = emptyString,
                    BonusAbilityLottery = emptyString,
                    Character = emptyString,
                    Drama = emptyString,
                    Dungeon = emptyString,
                    EnemyDropItem = emptyString,
                    Enemy = emptyString,
                    Expedition = emptyString,
                    FixedFloor = emptyString,
                    FloorEnemy = emptyString,
                    FloorItem = emptyString,
                    Floor = emptyString,
                    FloorSetting = emptyString,
                    FloorTrap = emptyString,
                    GameSetting = emptyString,
                    Gift = emptyString,
                    Help = emptyString,
                    ItemGuide = emptyString,
                    Item = emptyString,
                    Language = emptyString,
                    PlayerExp = emptyString,
                    Product = emptyString,
                    TermDefinition = emptyString,
                    Tips = emptyString,
                    Trap = emptyString,
                    Gallery = emptyString,
                    Shop = emptyString
                };
            }
        }
    }
}

/*
 * Holds one row of item master data and describes its columns to a shared reflection registry, so
 * rows can be built and filled by column index rather than by property name. The static
 * constructor registers a field table whose indexes must match the index switches in Get, Set,
 * GetNumber and SetNumber; a column added or moved in one place and not the others silently maps
 * to the wrong property. Columns that may be absent are stored as nullable internal values and
 * read through non-nullable properties that supply a default. The extension class beneath turns a
 * row plus a per-instance value into a display name and rolls that value at random.
 */
using System;
using System.Linq;
using WelneLio;
using BrateVo.DotRike;
namespace BrateVo.DotRike
{
#region records

/// <summary>
/// マスターレコード型
/// </summary>
[global::GeneratedCommon.Reflection.Generatable(-758658497)]
[global::GeneratedCommon.Reflection.GeneratableProperty("all")]
[global::GeneratedCommon.Reflection.GeneratableProperty("master")]
[global::GeneratedCommon.Reflection.GeneratableProperty("client")]
[global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
public class ItemMaster : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::WelneLio.Inventories.IIdentifiable
{
    /// <summary>
    /// アイテムCSV Id
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int Id { get; set; }

    /// <summary>
    /// ランク
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int Rank { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public string Name { get; set; }

    /// <summary>
    /// 説明
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public string Description { get; set; }

    /// <summary>
    /// 順番
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public System.Nullable<int> OrderInternal { get; set; }
    /// <summary>
    /// Derived sort key with no setter: when OrderInternal is null it yields int.MaxValue, so a row
    /// without an order compares greater than every row that has one. It is not in the registered
    /// field table, so index-based access never reaches it.
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int Order { get { return this.OrderInternal ?? int.MaxValue; } }

    /// <summary>
    /// アイテム分類
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public ItemCategoryType Type { get; set; }

    /// <summary>
    /// 専用スキル
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public Skill Skill { get; set; }

    /// <summary>
    /// Computed from the linked Skill record and not stored; a row with no Skill reports
    /// SkillType.None instead of throwing.
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public SkillType SkillId { get { return this.Skill != null ? this.Skill.Id : SkillType.None; } }

    /// <summary>
    /// 汎用スキル ability_master テーブルのレコードに紐づく
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public Ability[] Abilities { get; set; }

    /// <summary>
    /// 初期力
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int Strength { get; set; }

    /// <summary>
    /// 上限力
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int StrengthUpgradeUpperLimit { get; set; }

    /// <summary>
    /// 基礎独自回数(最小値)
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int MinUsageCount { get; set; }

    /// <summary>
    /// 基礎独自回数(最大値)
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int MaxUsageCount { get; set; }

    /// <summary>
    /// 買値
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int BaseSellingPrice { get; set; }

    /// <summary>
    /// 補正値
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int CorrectionSellingPrice { get; set; }

    /// <summary>
    /// Stored form of the sale flag; null means the column gave no value. Code outside the assembly
    /// reads only IsDisableSale, which maps null to false.
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    internal System.Nullable<bool> IsDisableSaleInternal { get; set; }
    /// <summary>
    /// Null is treated as false, so a row is sellable unless the column explicitly says true.
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public bool IsDisableSale { get { return this.IsDisableSaleInternal ?? false; } }
    /// <summary>
    /// Stored form of the can't-lose flag; like IsDisableSaleInternal, null stands for an unset
    /// column and is hidden behind CannotLose.
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    internal System.Nullable<bool> CannotLoseInternal { get; set; }
    /// <summary>
    /// Null is read as false.
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public bool CannotLose { get { return this.CannotLoseInternal ?? false; } }

    /// <summary>
    /// 画像ID(未使用)
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public int ImageId { get; set; }

    /// <summary>
    /// 保守用
    /// </summary>
    [global::GeneratedCommon.Reflection.GeneratableProperty("all")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("master")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("client")]
    [global::GeneratedCommon.Reflection.GeneratableProperty("ItemMaster")]
    public string Memo { get; set; }

    /// <summary>
    /// Every parameter is optional so the registry factory below can call it with no arguments;
    /// such a row has zeros, nulls, default(ItemCategoryType) and null internal flags, so Order
    /// reads int.MaxValue and both flags read false.
    /// </summary>
    public ItemMaster(int id = 0, int rank = 0, string name = null, string description = null, System.Nullable<int> orderInternal = null, ItemCategoryType type = default(ItemCategoryType), Skill skill = null, Ability[] abilities = null, int strength = 0, int strengthUpgradeUpperLimit = 0, int minUsageCount = 0, int maxUsageCount = 0, int baseSellingPrice = 0, int correctionSellingPrice = 0, System.Nullable<bool> isDisableSaleInternal = null, System.Nullable<bool> cannotLoseInternal = null, int imageId = 0, string memo = null)
    {
        this.Id = id;
        this.Rank = rank;
        this.Name = name;
        this.Description = description;
        this.OrderInternal = orderInternal;
        this.Type = type;
        this.Skill = skill;
        this.Abilities = abilities;
        this.Strength = strength;
        this.StrengthUpgradeUpperLimit = strengthUpgradeUpperLimit;
        this.MinUsageCount = minUsageCount;
        this.MaxUsageCount = maxUsageCount;
        this.BaseSellingPrice = baseSellingPrice;
        this.CorrectionSellingPrice = correctionSellingPrice;
        this.IsDisableSaleInternal = isDisableSaleInternal;
        this.CannotLoseInternal = cannotLoseInternal;
        this.ImageId = imageId;
        this.Memo = memo;
    }

    /// <summary>
    /// Runs once, before the type is first used, and registers ItemMaster with TypeRepository
    /// together with its column table, the same id number as the Generatable attribute, and a
    /// parameterless factory. The derived properties Order, SkillId, IsDisableSale and CannotLose
    /// are deliberately absent from the table.
    /// </summary>
    static ItemMaster()
    {
        // Each entry gives the CLR type, the snake_case column name and the index used by the
        // accessor switches; the trailing flag is true for the int, nullable and enum columns and
        // false for the string, Skill and array columns. The cast on the final null gives that
        // argument a delegate type.
        global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(ItemMaster), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(ItemMaster), new global::GeneratedCommon.Reflection.RecordFieldInfo[]
        {
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "rank", 1, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "name", 2, false),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "description", 3, false),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Nullable<int>), "order_internal", 4, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(ItemCategoryType), "type", 5, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(Skill), "skill", 6, false),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(Ability[]), "abilities", 7, false),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "strength", 8, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "strength_upgrade_upper_limit", 9, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "min_usage_count", 10, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "max_usage_count", 11, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "base_selling_price", 12, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "correction_selling_price", 13, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Nullable<bool>), "is_disable_sale_internal", 14, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(System.Nullable<bool>), "cannot_lose_internal", 15, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "image_id", 16, true),
            new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "memo", 17, false),
        }, -758658497, () => new ItemMaster(), (System.Func<object, global::GeneratedCommon.Reflection.IRecordAccessor>)null));
    }

    /// <summary>
    /// Reads a column by its registered index; value-type columns come back boxed, and a null
    /// nullable column comes back as a plain null.
    /// </summary>
    object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
        switch (index)
        {
            case 0: return this.Id;
            case 1: return this.Rank;
            case 2: return this.Name;
            case 3: return this.Description;
            case 4: return this.OrderInternal;
            case 5: return this.Type;
            case 6: return this.Skill;
            case 7: return this.Abilities;
            case 8: return this.Strength;
            case 9: return this.StrengthUpgradeUpperLimit;
            case 10: return this.MinUsageCount;
            case 11: return this.MaxUsageCount;
            case 12: return this.BaseSellingPrice;
            case 13: return this.CorrectionSellingPrice;
            case 14: return this.IsDisableSaleInternal;
            case 15: return this.CannotLoseInternal;
            case 16: return this.ImageId;
            case 17: return this.Memo;
            // An out-of-range index is not an error here; it returns null, the same as an empty
            // string or reference column.
            default: return null;
        }
    }

    /// <summary>
    /// Numeric view of the same columns, covering only indexes 0, 1, 4, 5 and 8 to 16; the string,
    /// Skill and Abilities columns (2, 3, 6, 7, 17) fall through to a default Number.
    /// </summary>
    global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
        switch (index)
        {
            case 0: return (global::GeneratedCommon.Serialization.Number)this.Id;
            case 1: return (global::GeneratedCommon.Serialization.Number)this.Rank;
            case 4: return (global::GeneratedCommon.Serialization.Number)this.OrderInternal;
            // The enum goes through int first so the Number conversion sees its underlying value.
            case 5: return (global::GeneratedCommon.Serialization.Number)(int)this.Type;
            case 8: return (global::GeneratedCommon.Serialization.Number)this.Strength;
            case 9: return (global::GeneratedCommon.Serialization.Number)this.StrengthUpgradeUpperLimit;
            case 10: return (global::GeneratedCommon.Serialization.Number)this.MinUsageCount;
            case 11: return (global::GeneratedCommon.Serialization.Number)this.MaxUsageCount;
            case 12: return (global::GeneratedCommon.Serialization.Number)this.BaseSellingPrice;
            case 13: return (global::GeneratedCommon.Serialization.Number)this.CorrectionSellingPrice;
            case 14: return (global::GeneratedCommon.Serialization.Number)this.IsDisableSaleInternal;
            case 15: return (global::GeneratedCommon.Serialization.Number)this.CannotLoseInternal;
            case 16: return (global::GeneratedCommon.Serialization.Number)this.ImageId;
            default: return default(global::GeneratedCommon.Serialization.Number);
        }
    }

    /// <summary>
    /// Writes a column by index using unboxing casts, so the boxed value must be exactly the
    /// column's type: a boxed long for index 0 throws InvalidCastException, and null for an int or
    /// enum column throws NullReferenceException. Unknown indexes are ignored without error.
    /// </summary>
    void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
        switch (index)
        {
            case 0: this.Id = (int)value; break;
            case 1: this.Rank = (int)value; break;
            case 2: this.Name = (string)value; break;
            case 3: this.Description = (string)value; break;
            // Unboxing to int? accepts both a boxed int and null, so a missing order can be
            // written back as null.
            case 4: this.OrderInternal = (System.Nullable<int>)value; break;
            case 5: this.Type = (ItemCategoryType)value; break;
            case 6: this.Skill = (Skill)value; break;
            case 7: this.Abilities = (Ability[])value; break;
            case 8: this.Strength = (int)value; break;
            case 9: this.StrengthUpgradeUpperLimit = (int)value; break;
            case 10: this.MinUsageCount = (int)value; break;
            case 11: this.MaxUsageCount = (int)value; break;
            case 12: this.BaseSellingPrice = (int)value; break;
            case 13: this.CorrectionSellingPrice = (int)value; break;
            case 14: this.IsDisableSaleInternal = (System.Nullable<bool>)value; break;
            case 15: this.CannotLoseInternal = (System.Nullable<bool>)value; break;
            case 16: this.ImageId = (int)value; break;
            case 17: this.Memo = (string)value; break;
        }
    }

    /// <summary>
    /// Counterpart of GetNumber for the same numeric indexes; any other index, including the string
    /// and reference columns, is silently ignored.
    /// </summary>
    void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
    {
        switch (index)
        {
            case 0: this.Id = (int)value; break;
            case 1: this.Rank = (int)value; break;
            case 4: this.OrderInternal = (System.Nullable<int>)value; break;
            // The number becomes an int and then the enum, with no check that the result is a
            // defined ItemCategoryType member.
            case 5: this.Type = (ItemCategoryType)(int)value; break;
            case 8: this.Strength = (int)value; break;
            case 9: this.StrengthUpgradeUpperLimit = (int)value; break;
            case 10: this.MinUsageCount = (int)value; break;
            case 11: this.MaxUsageCount = (int)value; break;
            case 12: this.BaseSellingPrice = (int)value; break;
            case 13: this.CorrectionSellingPrice = (int)value; break;
            case 14: this.IsDisableSaleInternal = (System.Nullable<bool>)value; break;
            case 15: this.CannotLoseInternal = (System.Nullable<bool>)value; break;
            case 16: this.ImageId = (int)value; break;
        }
    }

    /// <summary>
    /// Explicit implementation so the public int Id keeps its name while the inventory interface
    /// gets an Identity built from the same value.
    /// </summary>
    global::WelneLio.Inventories.Identity global::WelneLio.Inventories.IIdentifiable.Id
    {
        get { return global::WelneLio.Inventories.IdentityExtensions.ToIdentity(this.Id); }
    }

    /// <summary>
    /// Price for one item instance. For weapon, shield, arrow and wand the value scales the
    /// correction: base 100, correction 20 and value 3 give 160, while value -6 gives 100 - 120 =
    /// -20, clamped to 0. For gold the value itself is the price, unclamped. Every other category
    /// ignores the value and returns the base price floored at 0.
    /// </summary>
    public int GetSellingPrice(int value)
    {
        switch (this.Type)
        {
            case ItemCategoryType.Weapon:
            case ItemCategoryType.Shield:
            case ItemCategoryType.Arrow:
            case ItemCategoryType.Wand:
                return Math.Max(0, this.BaseSellingPrice + this.CorrectionSellingPrice * value);
            case ItemCategoryType.Gold:
                return value;
            default:
                return Math.Max(0, this.BaseSellingPrice);
        }
    }
    /// <summary>
    /// True only when the linked skill is one of the two dungeon-escape types; a row with no skill
    /// reports false rather than throwing.
    /// </summary>
    public bool HasDungeonEscapeSkill
    {
        get
        {
            if (this.Skill == null)
                return false;

            switch (this.Skill.Id)
            {
                case SkillType.EscapeDungeon:
                case SkillType.AutoEscapeDungeon:
                    return true;
            }
            
            return false;
        }
    }
}

#endregion
/// <summary>
/// Display and value helpers for ItemMaster that depend only on its Type, Name and usage counts;
/// the per-instance value is supplied by the caller.
/// </summary>
public static class ItemMasterExtensions
{
    /// <summary>アイテム名表示用に整形した文字列</summary>
    private static string FormatItemValue(ItemCategoryType itemType, int value)
    {
        // Produces only the suffix for the value. Weapon and shield show a signed bonus with a
        // leading space, such as " +3" or " -2", and nothing at all for zero; arrows show "(12)",
        // tickets and medals "(x5)", wands "[4]", gold the ToSeparateString form. Any other
        // category gets an empty string.
        switch (itemType)
        {
            case ItemCategoryType.Weapon:
            case ItemCategoryType.Shield:
                // The explicit zero check returns an empty string before formatting, so zero never
                // gains the leading space.
                return value == 0 ? string.Empty : " " + value.ToString("+#;-#;");
            case ItemCategoryType.Arrow:
                return string.Format("({0})", value);
            case ItemCategoryType.ExpeditionTicket:
            case ItemCategoryType.Medal:
                return string.Format("(x{0})", value);
            case ItemCategoryType.Wand:
                return string.Format("[{0}]", value);
            case ItemCategoryType.Gold:
                return value.ToSeparateString();
        }
        return string.Empty;
    }

    /// <summary>アイテム名表示用に整形した文字列</summary>
    private static string FormatDisplayName(ItemCategoryType itemType, string name, int value)
    {
        // Builds the full name from the suffix. Gold drops the item name entirely and ends in "G";
        // the categories with a suffix append it to the name; every other category returns the
        // name unchanged, with the value unused. A null name concatenates as empty.
        switch (itemType)
        {
            case ItemCategoryType.Weapon:
            case ItemCategoryType.Shield:
            case ItemCategoryType.Arrow:
            case ItemCategoryType.Wand:
            case ItemCategoryType.ExpeditionTicket:
            case ItemCategoryType.Medal:
                return name + FormatItemValue(itemType, value);
            case ItemCategoryType.Gold:
                return FormatItemValue(itemType, value) + "G";
        }
        return name;
    }

    /// <summary>
    /// Reads master.Type directly, so calling it on a null master throws NullReferenceException.
    /// </summary>
    public static string GetDisplayName(this ItemMaster master, int value)
    {
        return FormatDisplayName(master.Type, master.Name, value);
    }
    public static string GetDisplayNameWithColor(this ItemMaster master, int value, string color)
    {
        var displayName = FormatDisplayName(master.Type, master.Name, value);
        // Null color returns the plain name; any other string, including an empty one, wraps it in
        // color tags, for example color "red" and a +3 sword give "<color=red>Sword +3</color>".
        return color == null ? displayName : "<color=" + color + ">" + displayName + "</color>";
    }
    /// <summary>
    /// Rolls a per-instance value and adds additionalValue. Categories not named in the switch roll
    /// nothing, so the result is just additionalValue.
    /// </summary>
    public static int CalcItemValue(this ItemMaster master, int additionalValue, WelneLio.Randoms.RandomBase random)
    {
        int v = 0;
        switch (master.Type)
        {
            case ItemCategoryType.Weapon:
            case ItemCategoryType.Shield:
                // The five weights total 100, and subtracting 2 from the chosen position maps it
                // to -2..+2: when ChooseWithProbability returns that index, a zero bonus has 70
                // chances in 100, ±1 has 12 each and ±2 has 3 each.
                var probabilities = new int[] { 3, 12, 70, 12, 3 };
                var i = GameUtils.ChooseWithProbability(probabilities, random);
                v = i - 2;
                break;
            case ItemCategoryType.Arrow: // 矢
            case ItemCategoryType.Wand: // 杖
            case ItemCategoryType.Gold: // Gold
                // The +1 makes MaxUsageCount itself reachable if Next treats its upper bound as
                // exclusive; with min 5 and max 8 the roll falls in 5..8.
                v = random.Next(master.MinUsageCount, master.MaxUsageCount + 1);
                break;
        }
        return v + additionalValue;
    }
}
}

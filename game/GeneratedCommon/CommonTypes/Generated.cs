/*
 * Strongly typed number wrappers and the helpers around them. Id<T> and Id64<T> tag an int or long
 * key with an associated type, so keys for different kinds cannot be mixed without an explicit
 * cast, yet they still convert to the inventory Identity. The incremental generators hand out
 * consecutive keys through Interlocked.Increment. IdValue pairs an Id with an int and registers
 * field metadata for index-based record access. IntPercentage stores a percentage as whole
 * hundredths. Each type's Serialize/Deserialize and nested Shapes pass a reference to the wrapped
 * number, or to each field in turn, to the shared serialization helpers.
 */
#pragma warning disable
namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// Equality, hashing and ToString all use the single int. Two ids with the same TAssociated and
    /// the same number are interchangeable. Ids with different TAssociated are different types and
    /// can only be converted through an explicit int cast.
    /// </summary>
    public struct Id<TAssociated> : ITypeAlias<int>, System.IEquatable<Id<TAssociated>>, WelneLio.Inventories.IIdentifiable, GeneratedCommon.Perf.Serialization.ISerializable
    {
        readonly int _value;
        public override string ToString() { return _value.ToString(); }
        public WelneLio.Inventories.Identity ToIdentity() => new WelneLio.Inventories.Identity(_value);
        /// <summary>
        /// These return a new id rather than changing this one, since _value is readonly. ++ and --
        /// are built on them, so ++ on a variable replaces it with a copy holding Value + 1.
        /// </summary>
        public static Id<TAssociated> operator +(Id<TAssociated> id, int x) => new Id<TAssociated>(id.Value + x);
        public static Id<TAssociated> operator -(Id<TAssociated> id, int x) => new Id<TAssociated>(id.Value - x);
        public static Id<TAssociated> operator ++(Id<TAssociated> id) => id + 1;
        public static Id<TAssociated> operator --(Id<TAssociated> id) => id - 1;
        public int Value => _value;
        object ITypeAlias.Value => _value;
        public Id(int value) { _value = value; }
        public static explicit operator int(Id<TAssociated> x) { return x._value; }
        public static explicit operator Id<TAssociated>(int x) { return new Id<TAssociated>(x); }
        public static bool operator ==(Id<TAssociated> x, Id<TAssociated> y) { return x._value == y._value; }
        public static bool operator !=(Id<TAssociated> x, Id<TAssociated> y) { return x._value != y._value; }
        public bool Equals(Id<TAssociated> other) { return _value.Equals(other._value); }
        public override bool Equals(object obj) { return obj is Id<TAssociated> ? _value.Equals(((Id<TAssociated>)obj)._value) : false; }
        public override int GetHashCode() { return _value.GetHashCode(); }
        /// <summary>
        /// Gives the same Identity as ToIdentity, so inventories keyed by IIdentifiable see the raw
        /// number.
        /// </summary>
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id => new WelneLio.Inventories.Identity(Value);
        /// <summary>
        /// A single shape with no variants. Shapes.CreateInstance below ignores the discriminator
        /// it is given and returns default, whose value is 0.
        /// </summary>
        public int Discriminator => 0;
        public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref IdExtensions.ValueRef(ref this), i); }
        public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref IdExtensions.ValueRef(ref this), i); }
        public struct Shapes : GeneratedCommon.Perf.Serialization.SActivator<Id<TAssociated>>, GeneratedCommon.Perf.Serialization.SRead<Id<TAssociated>>, GeneratedCommon.Perf.Serialization.SWrite<Id<TAssociated>>
        {
            public Id<TAssociated> CreateInstance(int discriminator) => default(Id<TAssociated>);
            public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref Id<TAssociated> x, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref IdExtensions.ValueRef(ref x), i); }
            /// <summary>
            /// The number is read into a local and then cast into x. x is overwritten with whatever
            /// v holds even when the underlying read returns false, and that flag is passed
            /// straight back to the caller.
            /// </summary>
            public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref Id<TAssociated> x, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { var v = default(int); var r = GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref v, i); x = (Id<TAssociated>)v; return r; }
        }
    }
}
namespace GeneratedCommon.CommonTypes
{
    public static class InventoryExtensions
    {
        /// <summary>
        /// The constraint ties the id's tag to the item type itself, so an Id&lt;Sword&gt; can only
        /// look up an IInventory&lt;Sword&gt;. Both overloads just build an Identity from the
        /// wrapped number.
        /// </summary>
        public static T GetItem<T>(this WelneLio.Inventories.IInventory<T> inventory, Id<T> id) where T : WelneLio.Inventories.IIdentifiable => inventory.GetItem(new WelneLio.Inventories.Identity(id.Value));
        public static T GetItem<T>(this WelneLio.Inventories.IInventory<T> inventory, Id64<T> id) where T : WelneLio.Inventories.IIdentifiable => inventory.GetItem(new WelneLio.Inventories.Identity(id.Value));
    }
}
namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// Compares and hashes exactly as Id's own == and GetHashCode do, for collections that take an
    /// explicit comparer.
    /// </summary>
    public struct IdEqualityComparer<T> : System.Collections.Generic.IEqualityComparer<Id<T>>
    {
        public bool Equals(Id<T> x, Id<T> y) { return x.Value == y.Value; }
        public int GetHashCode(Id<T> obj) { return obj.Value.GetHashCode(); }
    }
}
namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// Same contract as Id&lt;TAssociated&gt;, but over a long, with + and - taking long offsets.
    /// </summary>
    public struct Id64<TAssociated> : ITypeAlias<long>, System.IEquatable<Id64<TAssociated>>, WelneLio.Inventories.IIdentifiable, GeneratedCommon.Perf.Serialization.ISerializable
    {
        readonly long _value;
        public override string ToString() { return _value.ToString(); }
        public WelneLio.Inventories.Identity ToIdentity() => new WelneLio.Inventories.Identity(_value);
        public static Id64<TAssociated> operator +(Id64<TAssociated> id, long x) => new Id64<TAssociated>(id.Value + x);
        public static Id64<TAssociated> operator -(Id64<TAssociated> id, long x) => new Id64<TAssociated>(id.Value - x);
        public static Id64<TAssociated> operator ++(Id64<TAssociated> id) => id + 1;
        public static Id64<TAssociated> operator --(Id64<TAssociated> id) => id - 1;
        public long Value => _value;
        object ITypeAlias.Value => _value;
        public Id64(long value) { _value = value; }
        public static explicit operator long(Id64<TAssociated> x) { return x._value; }
        public static explicit operator Id64<TAssociated>(long x) { return new Id64<TAssociated>(x); }
        public static bool operator ==(Id64<TAssociated> x, Id64<TAssociated> y) { return x._value == y._value; }
        public static bool operator !=(Id64<TAssociated> x, Id64<TAssociated> y) { return x._value != y._value; }
        public bool Equals(Id64<TAssociated> other) { return _value.Equals(other._value); }
        public override bool Equals(object obj) { return obj is Id64<TAssociated> ? _value.Equals(((Id64<TAssociated>)obj)._value) : false; }
        public override int GetHashCode() { return _value.GetHashCode(); }
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id => new WelneLio.Inventories.Identity(Value);
        public int Discriminator => 0;
        public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref Id64Extensions.ValueRef(ref this), i); }
        public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref Id64Extensions.ValueRef(ref this), i); }
        public struct Shapes : GeneratedCommon.Perf.Serialization.SActivator<Id64<TAssociated>>, GeneratedCommon.Perf.Serialization.SRead<Id64<TAssociated>>, GeneratedCommon.Perf.Serialization.SWrite<Id64<TAssociated>>
        {
            public Id64<TAssociated> CreateInstance(int discriminator) => default(Id64<TAssociated>);
            public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref Id64<TAssociated> x, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref Id64Extensions.ValueRef(ref x), i); }
            public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref Id64<TAssociated> x, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { var v = default(long); var r = GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref v, i); x = (Id64<TAssociated>)v; return r; }
        }
    }
}
namespace GeneratedCommon.CommonTypes
{
    public struct Id64EqualityComparer<T> : System.Collections.Generic.IEqualityComparer<Id64<T>>
    {
        public bool Equals(Id64<T> x, Id64<T> y) { return x.Value == y.Value; }
        public int GetHashCode(Id64<T> obj) { return obj.Value.GetHashCode(); }
    }
}
namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// The constructor stores startId - 1 so that the first Generate returns startId. For example,
    /// startId 5 sets _id to 4, and the calls then yield 5, 6, 7. A default-constructed generator
    /// starts at 0 and yields 1 first. Interlocked gives distinct values to concurrent callers of
    /// one instance, but copying the struct copies the counter, so two copies will hand out the
    /// same ids.
    /// </summary>
    public struct IncrementalIdentityGenerator<T> : IIdentityGenerator, IIdentityGenerator<Id<T>>
    {
        int _id;
        public IncrementalIdentityGenerator(Id<T> startId) { _id = startId.Value - 1; }
        /// <summary>
        /// Draws from the same counter as the typed Generate, so mixing the two calls never repeats
        /// a value within one instance.
        /// </summary>
        WelneLio.Inventories.Identity IIdentityGenerator.Generate() => Generate().ToIdentity();
        public Id<T> Generate() => (Id<T>)System.Threading.Interlocked.Increment(ref _id);
    }
}
namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// Same counting scheme as IncrementalIdentityGenerator, but returns plain ints.
    /// </summary>
    public struct IncrementalIntIdentityGenerator : IIdentityGenerator, IIdentityGenerator<int>
    {
        int _id;
        public IncrementalIntIdentityGenerator(int startId) { _id = startId - 1; }
        WelneLio.Inventories.Identity IIdentityGenerator.Generate() => WelneLio.Inventories.IdentityExtensions.ToIdentity(Generate());
        public int Generate() => System.Threading.Interlocked.Increment(ref _id);
    }
}
namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// Same counting scheme, over a long counter.
    /// </summary>
    public struct IncrementalLongIdentityGenerator : IIdentityGenerator, IIdentityGenerator<long>
    {
        long _id;
        public IncrementalLongIdentityGenerator(long startId) { _id = startId - 1; }
        WelneLio.Inventories.Identity IIdentityGenerator.Generate() => WelneLio.Inventories.IdentityExtensions.ToIdentity(Generate());
        public long Generate() => System.Threading.Interlocked.Increment(ref _id);
    }
}
namespace GeneratedCommon.CommonTypes
{
    public struct IndexesIdentityGenerator : IIdentityGenerator, IIdentityGenerator<int>
    {
        /// <summary>
        /// 16383 is 2^14 - 1, so the mask keeps the low 14 bits of the counter.
        /// </summary>
        const int Mask = 16383;
        int _id;
        public IndexesIdentityGenerator(int startId) { _id = startId - 1; }
        WelneLio.Inventories.Identity IIdentityGenerator.Generate() => WelneLio.Inventories.IdentityExtensions.ToIdentity(Generate());
        /// <summary>
        /// The counter itself keeps growing, but results cycle through 0..16383. For example,
        /// startId 16383 yields 16383 and then 16384 &amp; Mask = 0. Once the counter wraps
        /// negative, the mask still yields a value in that range.
        /// </summary>
        public int Generate() => System.Threading.Interlocked.Increment(ref _id) & Mask;
    }
}
namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// Id and Value are mutable fields, unlike the wrapper types above. The record accessors
    /// address them by index: 0 is the id and 1 is the value.
    /// </summary>
    public struct IdValue<TAssociated> : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable, GeneratedCommon.Perf.Serialization.ISerializable
    {
        Id<TAssociated> _Id;
        int _Value;
        public IdValue(int id, int value) : this((Id<TAssociated>)id, value) { }
        public Id<TAssociated> Id { get => _Id; set => _Id = value; }
        public int Value { get => _Value; set => _Value = value; }
        public IdValue(Id<TAssociated> id = default(Id<TAssociated>), int value = 0)
        {
            _Id = id;
            _Value = value;
        }
        static IdValue()
        {
            // Registers the two fields as "id" at index 0 and "value" at index 1, with a factory
            // returning default. These indices must stay in step with the switch cases in Get,
            // GetNumber, Set and SetNumber.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(IdValue<TAssociated>), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(IdValue<TAssociated>), new[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Id<TAssociated>), "id", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "value", 1, true) }, 59536375, () => default(IdValue<TAssociated>), null));
        }
        /// <summary>
        /// Returns the field boxed. An unknown index gives null instead of throwing.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return Value;
                default: return null;
            }
        }
        /// <summary>
        /// The id goes out as its int. An unknown index gives a default Number rather than an
        /// error.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (GeneratedCommon.Serialization.Number)(int)this.Id;
                case 1: return (GeneratedCommon.Serialization.Number)Value;
                default: return default(GeneratedCommon.Serialization.Number);
            }
        }
        /// <summary>
        /// The casts are unboxing, so index 0 needs a boxed Id&lt;TAssociated&gt;; a boxed int
        /// throws InvalidCastException, as does a wrong type at index 1. A null value throws.
        /// Unknown indexes are ignored. Because this is a struct, a call made through a copy cast
        /// to the interface changes only that boxed copy.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (Id<TAssociated>)value;
                    return;
                case 1:
                    Value = ((int)value);
                    return;
                default:
                    return;
            }
        }
        /// <summary>
        /// The Number is narrowed to int before the id is built, so both fields accept the same
        /// numeric range.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (Id<TAssociated>)(int)value;
                    return;
                case 1:
                    Value = ((int)value);
                    return;
                default:
                    return;
            }
        }
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id => WelneLio.Inventories.IdentityExtensions.ToIdentity(this.Id.Value);
        int GeneratedCommon.Perf.Serialization.ISerializable.Discriminator => 0;
        /// <summary>
        /// Writes the id and then the value, each with default indexes and ignoring i. Deserialize
        /// must read in this same order, so reordering either method breaks the stored form.
        /// </summary>
        public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes))
        {
            GeneratedCommon.CommonTypes.Perf.IdPse.Write(ref f, ref _Id, default(GeneratedCommon.Perf.Serialization.Indexes));
            GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref _Value, default(GeneratedCommon.Perf.Serialization.Indexes));
        }
        /// <summary>
        /// Overwrites both fields in place, in the order Serialize wrote them.
        /// </summary>
        public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes))
        {
            GeneratedCommon.CommonTypes.Perf.IdPse.Read(ref p, ref _Id, default(GeneratedCommon.Perf.Serialization.Indexes));
            GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref _Value, default(GeneratedCommon.Perf.Serialization.Indexes));
        }
        /// <summary>
        /// Exposes the Shapes activator through the non-generic IActivator for callers that create
        /// instances without knowing TAssociated.
        /// </summary>
        public static GeneratedCommon.Perf.Serialization.IActivator Activator => default(IdValue<TAssociated>.Shapes);
        public struct Shapes : GeneratedCommon.Perf.Serialization.SActivator<IdValue<TAssociated>>, GeneratedCommon.Perf.Serialization.SRead<IdValue<TAssociated>>, GeneratedCommon.Perf.Serialization.SWrite<IdValue<TAssociated>>, GeneratedCommon.Perf.Serialization.IActivator
        {
            public IdValue<TAssociated> CreateInstance(int discriminator) => default(IdValue<TAssociated>);
            object GeneratedCommon.Perf.Serialization.IActivator.CreateInstance(int discriminator) => this.CreateInstance(discriminator);
            public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref IdValue<TAssociated> x, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.WriteStruct<IdValue<TAssociated>>(ref f, ref x, i); }
            /// <summary>
            /// ReadStruct is given Shapes as the type it uses for this struct, so whole-struct
            /// reads go through these members.
            /// </summary>
            public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref IdValue<TAssociated> x, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { return GeneratedCommon.Perf.Serialization.SerializeExetnsions.ReadStruct<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref p, ref x, i); }
        }
    }
}
namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// _value counts hundredths: 100 means a quotient of 1.0, and 150 means 1.5. Negative values
    /// and values above 100 are allowed, since nothing clamps them.
    /// </summary>
    public struct IntPercentage : ITypeAlias<int>, System.IEquatable<IntPercentage>, GeneratedCommon.Perf.Serialization.ISerializable
    {
        internal const int Denominator = 100;
        readonly int _value;
        /// <summary>
        /// The float is scaled by 100 and truncated toward zero: 0.125f becomes 12.5, which becomes
        /// 12. A float product that lands just below an integer loses a hundredth. The checked cast
        /// throws OverflowException when the product is outside the int range.
        /// </summary>
        public IntPercentage(float quotient) : this(checked(((int)(quotient * 100f)))) { }
        public static IntPercentage operator +(IntPercentage x) { return x; }
        public static IntPercentage operator -(IntPercentage x) { return new IntPercentage(-x._value); }
        public static IntPercentage operator +(IntPercentage x, IntPercentage y) { return new IntPercentage(x._value + y._value); }
        public static IntPercentage operator -(IntPercentage x, IntPercentage y) { return new IntPercentage(x._value - y._value); }
        /// <summary>
        /// Scales the stored hundredths and returns a percentage, not an int: 3 * 20% is 60%.
        /// </summary>
        public static IntPercentage operator *(int x, IntPercentage y) { return new IntPercentage(x * y._value); }
        /// <summary>
        /// Returns a plain float scaled by the percentage. For example, 200f * 25% is 200 * 25 /
        /// 100 = 50. Unlike the int forms, no truncation happens here.
        /// </summary>
        public static float operator *(float x, IntPercentage y) { return x * y._value / 100f; }
        public static IntPercentage operator *(IntPercentage x, int y) { return new IntPercentage(x._value * y); }
        public static float operator *(IntPercentage x, float y) { return y * x._value / 100f; }
        /// <summary>
        /// The raw product is divided by 100 so the result stays in hundredths: 50% * 50% gives
        /// 2500 / 100 = 25%. Integer division truncates, so 15% * 15% gives 225 / 100 = 2%.
        /// </summary>
        public static IntPercentage operator *(IntPercentage x, IntPercentage y) => new IntPercentage(x._value * y._value / Denominator);
        public static float ToQuotient(int value) => ((float)value) / 100f;
        /// <summary>
        /// Truncates like the float constructor, but without the checked context, so out-of-range
        /// input is not reported by an OverflowException here.
        /// </summary>
        public static int ToValue(float quotient) => (int)(quotient * 100f);
        public static readonly IntPercentage Zero = new IntPercentage(0);
        /// <summary>
        /// Unit is 100 hundredths, the identity for the percentage-by-percentage multiply.
        /// </summary>
        public static readonly IntPercentage Unit = new IntPercentage(100);
        public float Quotient => Value / 100f;
        public int Value => _value;
        object ITypeAlias.Value => _value;
        public IntPercentage(int value) { _value = value; }
        public static explicit operator int(IntPercentage x) { return x._value; }
        public static explicit operator IntPercentage(int x) { return new IntPercentage(x); }
        public static bool operator ==(IntPercentage x, IntPercentage y) { return x._value == y._value; }
        public static bool operator !=(IntPercentage x, IntPercentage y) { return x._value != y._value; }
        public bool Equals(IntPercentage other) { return _value.Equals(other._value); }
        public override bool Equals(object obj) { return obj is IntPercentage ? _value.Equals(((IntPercentage)obj)._value) : false; }
        public override int GetHashCode() { return _value.GetHashCode(); }
        public int Discriminator => 0;
        public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref IntPercentageExtensions.ValueRef(ref this), i); }
        public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref IntPercentageExtensions.ValueRef(ref this), i); }
        public struct Shapes : GeneratedCommon.Perf.Serialization.SActivator<IntPercentage>, GeneratedCommon.Perf.Serialization.SRead<IntPercentage>, GeneratedCommon.Perf.Serialization.SWrite<IntPercentage>
        {
            public IntPercentage CreateInstance(int discriminator) => default(IntPercentage);
            public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref IntPercentage x, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref IntPercentageExtensions.ValueRef(ref x), i); }
            /// <summary>
            /// As with Id, x is assigned from the local even when the read reports false, and the
            /// read's result is returned unchanged.
            /// </summary>
            public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref IntPercentage x, GeneratedCommon.Perf.Serialization.Indexes i = default(GeneratedCommon.Perf.Serialization.Indexes)) { var v = default(int); var r = GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref v, i); x = (IntPercentage)v; return r; }
        }
    }
}
#pragma warning restore

/*
 * Defines how the ProductType and StoreType enums and the StoreId record are created, serialized
 * and reached by field index. The enum Shapes write each value as an int and read it back with an
 * unchecked cast. StoreId holds a StoreType and a store-specific string, and its static
 * constructor registers a description of both fields with TypeRepository. Its IRecordAccessor and
 * IRecordNumberAccessor members get and set those fields by the same indexes, 0 and 1, that the
 * registration uses. Serialize and Deserialize handle the two fields in one fixed order, and
 * StoreId.Shapes lets the generic serializer create and read StoreId instances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.CommonTypes.Purchase;
using GeneratedCommon.CommonTypes.Purchase.Perf;

namespace GeneratedCommon.CommonTypes.Purchase
{
    public static class ProductTypeExtensions
    {
        private static ref int AsInt(this ref ProductType x) {
            return ref Unsafe.As<ProductType, int>(ref x);
        }

        public struct Shapes : SActivator<ProductType>, SRead<ProductType>, SWrite<ProductType>
        {
            public ProductType CreateInstance(int discriminator) {
                // The starting value is the named Consumable member, for any discriminator.
                return ProductType.Consumable;
            }

            public void Write(ref Formatter f, ref ProductType x, Indexes i = default(Indexes)) {
                f.Write((int)x);
            }

            /// <summary>
            /// Unchecked cast: an int with no ProductType member is kept as it is, and x is set
            /// even when the read fails.
            /// </summary>
            public bool Read(ref Parser p, ref ProductType x, Indexes i = default(Indexes)) {
                int val = default(int);
                bool result = p.Read(out val);
                x = (ProductType)val;
                return result;
            }
        }
    }
}

namespace GeneratedCommon.CommonTypes.Purchase
{
    /// <summary>
    /// Mutable record with public setters; nothing here checks StoreSpecificId for null or empty.
    /// </summary>
    public class StoreId : IRecordAccessor, IRecordNumberAccessor, ISerializable
    {
        private StoreType _StoreType;

        public StoreType StoreType {
            get {
                return _StoreType;
            }
            set {
                _StoreType = value;
            }
        }

        private string _StoreSpecificId;

        public string StoreSpecificId {
            get {
                return _StoreSpecificId;
            }
            set {
                _StoreSpecificId = value;
            }
        }

        /// <summary>
        /// new StoreId() binds to this parameterless constructor, not to the all-optional one
        /// below, so both fields keep their default values instead of being set explicitly.
        /// </summary>
        public StoreId() {
        }

        public StoreId(StoreType storeType = CommonTypes.Purchase.StoreType.NotSpecified, string storeSpecificId = null) {
            StoreType = storeType;
            StoreSpecificId = storeSpecificId;
        }

        static StoreId() {
            // Runs once before StoreId is first used. Get, Set, GetNumber and SetNumber switch on
            // the field indexes 0 and 1 given here, so the two must change together.
            TypeRepository.Register(typeof(StoreId), new ComplexTypeInfo(typeof(StoreId), new RecordFieldInfo[] { new RecordFieldInfo(typeof(StoreType), "store_type", 0, true), new RecordFieldInfo(typeof(string), "store_specific_id", 1, false) }, -2103644471, () => new StoreId(), null));
        }

        object IRecordAccessor.Get(int index) {
            switch (index) {
                case 0:
                    return StoreType;
                case 1:
                    return StoreSpecificId;
            }
            // An index other than 0 or 1 gives null rather than an error.
            return default(object);
        }

        /// <summary>
        /// Only the enum field has a numeric form; index 1 and any other index give
        /// default(Number).
        /// </summary>
        Serialization.Number IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
                case 0:
                    return (Serialization.Number)(int)StoreType;
            }
            return default(Serialization.Number);
        }

        void IRecordAccessor.Set(int index, object value) {
            switch (index) {
                case 0:
                    // Unboxing: null or a value of an unrelated type throws here, while the string
                    // field at index 1 accepts null.
                    StoreType = (StoreType)value;
                    break;
                case 1:
                    StoreSpecificId = (string)value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Serialization.Number value) {
            switch (index) {
                case 0:
                    StoreType = (StoreType)(int)value;
                    break;
            }
        }

        int ISerializable.Discriminator {
            get {
                return 0;
            }
        }

        /// <summary>
        /// Fields are written in declaration order, and Deserialize reads them in the same order;
        /// changing one without the other misaligns the stream.
        /// </summary>
        public virtual void Serialize(ref Formatter f, Indexes i = default(Indexes)) {
            f.Write(ref _StoreType);
            f.Write(ref _StoreSpecificId);
        }

        public virtual void Deserialize(ref Parser p, Indexes i = default(Indexes)) {
            p.Read(ref _StoreType);
            p.Read(ref _StoreSpecificId);
        }

        /// <summary>
        /// Returns a boxed default Shapes, which creates StoreId instances through IActivator.
        /// </summary>
        public static IActivator Activator {
            get {
                return default(Shapes);
            }
        }

        public struct Shapes : SActivator<StoreId>, SRead<StoreId>, SWrite<StoreId>, IActivator
        {
            public StoreId CreateInstance(int discriminator) {
                // Ignores the discriminator and always returns a fresh StoreId with default
                // fields.
                return new StoreId();
            }

            public void Write(ref Formatter f, ref StoreId x, Indexes i = default(Indexes)) {
                f.WriteClass(ref x, i);
            }

            public bool Read(ref Parser p, ref StoreId x, Indexes i = default(Indexes)) {
                return p.ReadClass<StoreId, Shapes>(ref x, i);
            }

            object IActivator.CreateInstance(int discriminator) {
                return CreateInstance(discriminator);
            }
        }
    }
}

namespace GeneratedCommon.CommonTypes.Purchase
{
    public static class StoreTypeExtensions
    {
        private static ref int AsInt(this ref StoreType x) {
            return ref Unsafe.As<StoreType, int>(ref x);
        }

        public struct Shapes : SActivator<StoreType>, SRead<StoreType>, SWrite<StoreType>
        {
            public StoreType CreateInstance(int discriminator) {
                // The starting value is NotSpecified, the same value the StoreId constructor's
                // storeType parameter defaults to.
                return StoreType.NotSpecified;
            }

            public void Write(ref Formatter f, ref StoreType x, Indexes i = default(Indexes)) {
                f.Write((int)x);
            }

            public bool Read(ref Parser p, ref StoreType x, Indexes i = default(Indexes)) {
                int val = default(int);
                bool result = p.Read(out val);
                x = (StoreType)val;
                return result;
            }
        }
    }
}

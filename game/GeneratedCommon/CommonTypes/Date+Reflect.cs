/*
 * Exposes the three Date fields, year, month and day, to reflection-style and binary serialization
 * code. A static constructor registers a field description with TypeRepository, after which
 * callers can read and write fields by positional index, either as boxed objects or as Number
 * values. Serialize and Deserialize move the same three backing fields in the same order. The
 * nested Shapes struct plugs Date into the generic formatter and parser.
 */
#pragma warning disable 109

using System;
using System.Collections.Generic;
using Perf = GeneratedCommon.Perf.Serialization;
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using Eq = System.Collections.Generic.EqualityComparer<object>;

namespace GeneratedCommon.CommonTypes {
    /////////////////////////////////////////////////////////////////////////////////////////////////////
    // 要素型: 日付（from 金融共通型）
    /////////////////////////////////////////////////////////////////////////////////////////////////////
    public partial struct Date: IRecordAccessor, IRecordNumberAccessor {

        static Date() {
            // Field indexes 0, 1 and 2 here must match the case labels in Get, Set, GetNumber and
            // SetNumber below; the factory lambda yields a default Date of 0/0/0.
            TypeRepository.Register(typeof(Date),
                new ComplexTypeInfo(
                    typeof(Date),
                    new RecordFieldInfo[] {
                        new RecordFieldInfo(typeof(short), "year", 0, true),
                        new RecordFieldInfo(typeof(byte), "month", 1, true),
                        new RecordFieldInfo(typeof(byte), "day", 2, true),
                    },
                    409462243,
                    () => new Date(),
                    null)
                );
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Year;
                case 1:
                    return Month;
                case 2:
                    return Day;
                default:
                    // Any index other than 0 to 2 yields null instead of throwing.
                    return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0:
                    return (Number)Year;
                case 1:
                    return (Number)Month;
                case 2:
                    return (Number)Day;
                default:
                    return default(Number);
            }
        }
        void IRecordAccessor.Set(int index, object value)
        {
            // An index outside 0 to 2 matches no case and leaves the struct unchanged.
            switch (index)
            {
                case 0:
                    // Unboxing requires the exact stored type, so a boxed int passed for the year
                    // throws InvalidCastException rather than converting.
                    Year = (short)value;
                    break;
                case 1:
                    Month = (byte)value;
                    break;
                case 2:
                    Day = (byte)value;
                    break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    Year = (short)value;
                    break;
                case 1:
                    Month = (byte)value;
                    break;
                case 2:
                    Day = (byte)value;
                    break;
            }
        }
        #region ISerializable

        int ISerializable.Discriminator {
            get => 0;
        }

        public void Serialize(ref Formatter f, Indexes i = default) {
            // Fields are written in year, month, day order with no names, so Deserialize must read
            // them in exactly this order.
            f.Write(ref _Year);
            f.Write(ref _Month);
            f.Write(ref _Day);
        }

        public void Deserialize(ref Parser p, Indexes i = default) {
            p.Read(ref _Year);
            p.Read(ref _Month);
            p.Read(ref _Day);
        }

        public struct Shapes : SActivator<Date>, SRead<Date>, SWrite<Date>, IActivator {
            /// <summary>
            /// The discriminator is ignored because Date reports only discriminator 0 and, being a
            /// struct, has no subtypes.
            /// </summary>
            public Date CreateInstance(int discriminator) => new Date();
            object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
            public void Write(ref Formatter f, ref Date x, Indexes i = default) => f.WriteStruct(ref x, i);
            public bool Read(ref Parser p, ref Date x, Indexes i = default) => p.ReadStruct<Date, Shapes>(ref x, i);
        }
        /// <summary>
        /// Each access creates a new Shapes value, boxed as IActivator.
        /// </summary>
        public static IActivator Activator {get => new Shapes();}
        #endregion

    }
}

#pragma warning restore 109

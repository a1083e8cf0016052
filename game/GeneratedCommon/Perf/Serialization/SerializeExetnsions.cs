/*
 * Provides extension Read and Write methods that move values between a Parser and a Formatter.
 * They cover primitives, TimeSpan, DateTimeOffset, strings, enums, nullables, arrays,
 * ObservableCollection lists and ISerializable objects. Small field-less "shape" structs implement
 * SActivator, SRead and SWrite for one type each, and the generic helpers take a shape as a struct
 * type argument, so every element type gets its own specialized calls with no allocation.
 * Collections are framed as an int count followed by the elements, an absent value is a null
 * marker that readers test with PeekNull before anything else, and objects are framed as an int
 * discriminator followed by their own Serialize or Deserialize output. An Indexes value splits
 * into a current index and the rest; any index other than -1 narrows the operation to one existing
 * element and hands the rest down to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Perf.Serialization
{
    /// <summary>
    /// Every method is static and takes the Formatter or Parser as a `this ref` parameter, which
    /// requires both to be structs; passing them by ref means each advance of their position is
    /// seen by the caller instead of being lost in a copy.
    /// </summary>
    public static class SerializeExetnsions
    {
        /// <summary>
        /// Adapts any shape for T into a shape for T?, using the same null marker as WriteNullable
        /// and ReadNullable, so it can be passed as the shape argument wherever a generic helper
        /// expects SRead, SWrite or SActivator for a nullable struct.
        /// </summary>
        public struct NullableShapes<T, TShape> : SActivator<T?>, SRead<T?>, SWrite<T?>
            where T : struct
            where TShape : SActivator<T>, SRead<T>, SWrite<T>
        {
            /// <summary>
            /// The inner shape's T is converted to T?, so the instance returned here always has a
            /// value; the discriminator is forwarded unchanged.
            /// </summary>
            public T? CreateInstance(int discriminator)
            {
                var shape = default(TShape);
                return shape.CreateInstance(discriminator);
            }

            /// <summary>
            /// The null marker is checked before any value is read, because the marker takes the
            /// place of the value in the stream.
            /// </summary>
            public bool Read(ref Parser p, ref T? x, Indexes i = default)
            {
                if (p.PeekNull())
                {
                    // The result of ReadNull is what gets returned, so a marker that the parser
                    // fails to consume reports false even though x is already null.
                    var result = p.ReadNull();
                    x = null;
                    return result;
                }
                else
                {
                    T value = default;
                    TShape shape = default;
                    // x receives whatever the inner read left in value even when that read reports
                    // false, so callers must look at the returned flag rather than at x.
                    var result = shape.Read(ref p, ref value, i);
                    x = value;
                    return result;
                }
            }

            /// <summary>
            /// Writes either the null marker or the bare value; no separate presence flag is
            /// emitted, which is what Read relies on when it peeks for null.
            /// </summary>
            public void Write(ref Formatter f, ref T? x, Indexes i = default)
            {
                if (x.HasValue)
                {
                    // The value is copied to a local because the inner Write takes ref T and the
                    // contents of a Nullable cannot be passed by ref; anything the inner shape
                    // changes in the copy is not stored back into x.
                    var value = x.GetValueOrDefault();
                    TShape shape = default;
                    shape.Write(ref f, ref value, i);
                }
                else
                {
                    f.WriteNull();
                }
            }
        }

        /// <summary>
        /// Each Shapes_ struct has no fields; CreateInstance ignores the discriminator and returns
        /// the type's zero value, Read and Write forward to the Parser or Formatter overload for
        /// that exact type, and the Indexes argument is accepted but not used, so an index path
        /// that ends at a scalar just handles the whole scalar.
        /// </summary>
        public struct Shapes_bool : SActivator<bool>, SRead<bool>, SWrite<bool>
        {
            public bool CreateInstance(int discriminator) => false;

            public void Write(ref Formatter f, ref bool x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref bool x, Indexes i = default) => p.Read(out x);
        }

        /// <summary>
        /// Used as the element shape for byte arrays, which therefore go through one Formatter call
        /// per byte rather than as a single block.
        /// </summary>
        public struct Shapes_byte : SActivator<byte>, SRead<byte>, SWrite<byte>
        {
            public byte CreateInstance(int discriminator) => 0;

            public void Write(ref Formatter f, ref byte x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref byte x, Indexes i = default) => p.Read(out x);
        }

        public struct Shapes_sbyte : SActivator<sbyte>, SRead<sbyte>, SWrite<sbyte>
        {
            public sbyte CreateInstance(int discriminator) => 0;

            public void Write(ref Formatter f, ref sbyte x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref sbyte x, Indexes i = default) => p.Read(out x);
        }

        public struct Shapes_ushort : SActivator<ushort>, SRead<ushort>, SWrite<ushort>
        {
            public ushort CreateInstance(int discriminator) => 0;

            public void Write(ref Formatter f, ref ushort x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref ushort x, Indexes i = default) => p.Read(out x);
        }

        public struct Shapes_short : SActivator<short>, SRead<short>, SWrite<short>
        {
            public short CreateInstance(int discriminator) => 0;

            public void Write(ref Formatter f, ref short x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref short x, Indexes i = default) => p.Read(out x);
        }

        /// <summary>
        /// The literal 0u keeps the return typed as uint without a conversion; the same holds for
        /// 0ul, 0L, 0f and 0d below.
        /// </summary>
        public struct Shapes_uint : SActivator<uint>, SRead<uint>, SWrite<uint>
        {
            public uint CreateInstance(int discriminator) => 0u;

            public void Write(ref Formatter f, ref uint x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref uint x, Indexes i = default) => p.Read(out x);
        }

        public struct Shapes_int : SActivator<int>, SRead<int>, SWrite<int>
        {
            public int CreateInstance(int discriminator) => 0;

            public void Write(ref Formatter f, ref int x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref int x, Indexes i = default) => p.Read(out x);
        }

        public struct Shapes_ulong : SActivator<ulong>, SRead<ulong>, SWrite<ulong>
        {
            public ulong CreateInstance(int discriminator) => 0ul;

            public void Write(ref Formatter f, ref ulong x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref ulong x, Indexes i = default) => p.Read(out x);
        }

        public struct Shapes_long : SActivator<long>, SRead<long>, SWrite<long>
        {
            public long CreateInstance(int discriminator) => 0L;

            public void Write(ref Formatter f, ref long x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref long x, Indexes i = default) => p.Read(out x);
        }

        public struct Shapes_float : SActivator<float>, SRead<float>, SWrite<float>
        {
            public float CreateInstance(int discriminator) => 0f;

            public void Write(ref Formatter f, ref float x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref float x, Indexes i = default) => p.Read(out x);
        }

        public struct Shapes_double : SActivator<double>, SRead<double>, SWrite<double>
        {
            public double CreateInstance(int discriminator) => 0d;

            public void Write(ref Formatter f, ref double x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref double x, Indexes i = default) => p.Read(out x);
        }

        /// <summary>
        /// default(TimeSpan) is a span of zero ticks.
        /// </summary>
        public struct Shapes_TimeSpan : SActivator<TimeSpan>, SRead<TimeSpan>, SWrite<TimeSpan>
        {
            public TimeSpan CreateInstance(int discriminator) => default(TimeSpan);

            public void Write(ref Formatter f, ref TimeSpan x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref TimeSpan x, Indexes i = default) => p.Read(out x);
        }

        /// <summary>
        /// default(DateTimeOffset) is the minimum date with a zero offset.
        /// </summary>
        public struct Shapes_DateTimeOffset : SActivator<DateTimeOffset>, SRead<DateTimeOffset>, SWrite<DateTimeOffset>
        {
            public DateTimeOffset CreateInstance(int discriminator) => default(DateTimeOffset);

            public void Write(ref Formatter f, ref DateTimeOffset x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref DateTimeOffset x, Indexes i = default) => p.Read(out x);
        }

        /// <summary>
        /// Private, so only the string[] overloads of this class use it; CreateInstance gives null
        /// rather than an empty string.
        /// </summary>
        private struct Shapes_string : SActivator<string>, SRead<string>, SWrite<string>
        {
            public string CreateInstance(int discriminator) => null;

            public void Write(ref Formatter f, ref string x, Indexes i = default) => f.Write(x);

            public bool Read(ref Parser p, ref string x, Indexes i = default) => p.Read(out x);
        }

        #region bool
        /// <summary>
        /// Calls the Formatter's bool Write directly; when the argument is a bool, overload
        /// resolution picks this non-generic overload over the generic Write&lt;T&gt;, so no
        /// runtime type test happens.
        /// </summary>
        public static void Write(this ref Formatter f, ref bool x, Indexes i = default)
            => f.Write(x);

        /// <summary>
        /// Emits the null marker or the plain bool, through the Shapes_bool shape.
        /// </summary>
        public static void Write(this ref Formatter f, ref bool? x, Indexes i = default)
            => WriteNullable<bool, Shapes_bool>(ref f, ref x, i);

        /// <summary>
        /// A null array becomes the null marker; otherwise an int count is followed by each bool,
        /// and with an index other than -1 only that one element is written.
        /// </summary>
        public static void Write(this ref Formatter f, ref bool[] x, Indexes i = default)
            => WriteArray<bool, Shapes_bool>(ref f, ref x, i);

        /// <summary>
        /// Each element may separately be the null marker, so an array {true, null} is a count of
        /// 2, a bool, then a marker.
        /// </summary>
        public static void Write(this ref Formatter f, ref bool?[] x, Indexes i = default)
            => WriteNullableArray<bool, Shapes_bool>(ref f, ref x, i);

        /// <summary>
        /// Returns the parser's success flag; the ref parameter is filled through the out argument.
        /// </summary>
        public static bool Read(this ref Parser p, ref bool x, Indexes i = default)
            => p.Read(out x);

        /// <summary>
        /// A null marker yields null and true; otherwise a bool is read, and a failed read leaves x
        /// null and returns false.
        /// </summary>
        public static bool Read(this ref Parser p, ref bool? x, Indexes i = default)
            => ReadNullable<bool, Shapes_bool>(ref p, ref x, i);

        /// <summary>
        /// A null marker gives a null array and true; a negative count or any element that fails to
        /// read gives a null array and false.
        /// </summary>
        public static bool Read(this ref Parser p, ref bool[] x, Indexes i = default)
            => ReadArray<bool, Shapes_bool>(ref p, ref x, i);

        /// <summary>
        /// Elements are read with ReadNullable, so a null element is kept distinct from false.
        /// </summary>
        public static bool Read(this ref Parser p, ref bool?[] x, Indexes i = default)
            => ReadNullableArray<bool, Shapes_bool>(ref p, ref x, i);
        #endregion

        #region byte
        /// <summary>
        /// The byte group mirrors the bool group: scalar, nullable, array and nullable-array
        /// overloads, each Write paired with a Read that expects exactly the layout it produces.
        /// </summary>
        public static void Write(this ref Formatter f, ref byte x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref byte? x, Indexes i = default)
            => WriteNullable<byte, Shapes_byte>(ref f, ref x, i);

        /// <summary>
        /// byte[] uses the generic array framing, an int count then one Write per element, not a
        /// raw byte block.
        /// </summary>
        public static void Write(this ref Formatter f, ref byte[] x, Indexes i = default)
            => WriteArray<byte, Shapes_byte>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref byte?[] x, Indexes i = default)
            => WriteNullableArray<byte, Shapes_byte>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref byte x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref byte? x, Indexes i = default)
            => ReadNullable<byte, Shapes_byte>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref byte[] x, Indexes i = default)
            => ReadArray<byte, Shapes_byte>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref byte?[] x, Indexes i = default)
            => ReadNullableArray<byte, Shapes_byte>(ref p, ref x, i);
        #endregion

        #region sbyte
        /// <summary>
        /// Same four Write and four Read shapes as the bool group, specialized for sbyte through
        /// Shapes_sbyte.
        /// </summary>
        public static void Write(this ref Formatter f, ref sbyte x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref sbyte? x, Indexes i = default)
            => WriteNullable<sbyte, Shapes_sbyte>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref sbyte[] x, Indexes i = default)
            => WriteArray<sbyte, Shapes_sbyte>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref sbyte?[] x, Indexes i = default)
            => WriteNullableArray<sbyte, Shapes_sbyte>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref sbyte x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref sbyte? x, Indexes i = default)
            => ReadNullable<sbyte, Shapes_sbyte>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref sbyte[] x, Indexes i = default)
            => ReadArray<sbyte, Shapes_sbyte>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref sbyte?[] x, Indexes i = default)
            => ReadNullableArray<sbyte, Shapes_sbyte>(ref p, ref x, i);
        #endregion

        #region ushort
        /// <summary>
        /// Same layout as the other integer groups, specialized for ushort through Shapes_ushort.
        /// </summary>
        public static void Write(this ref Formatter f, ref ushort x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref ushort? x, Indexes i = default)
            => WriteNullable<ushort, Shapes_ushort>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref ushort[] x, Indexes i = default)
            => WriteArray<ushort, Shapes_ushort>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref ushort?[] x, Indexes i = default)
            => WriteNullableArray<ushort, Shapes_ushort>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref ushort x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref ushort? x, Indexes i = default)
            => ReadNullable<ushort, Shapes_ushort>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref ushort[] x, Indexes i = default)
            => ReadArray<ushort, Shapes_ushort>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref ushort?[] x, Indexes i = default)
            => ReadNullableArray<ushort, Shapes_ushort>(ref p, ref x, i);
        #endregion

        #region short
        /// <summary>
        /// Same layout as the other integer groups, specialized for short through Shapes_short.
        /// </summary>
        public static void Write(this ref Formatter f, ref short x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref short? x, Indexes i = default)
            => WriteNullable<short, Shapes_short>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref short[] x, Indexes i = default)
            => WriteArray<short, Shapes_short>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref short?[] x, Indexes i = default)
            => WriteNullableArray<short, Shapes_short>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref short x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref short? x, Indexes i = default)
            => ReadNullable<short, Shapes_short>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref short[] x, Indexes i = default)
            => ReadArray<short, Shapes_short>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref short?[] x, Indexes i = default)
            => ReadNullableArray<short, Shapes_short>(ref p, ref x, i);
        #endregion

        #region uint
        /// <summary>
        /// Same layout as the other integer groups, specialized for uint through Shapes_uint.
        /// </summary>
        public static void Write(this ref Formatter f, ref uint x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref uint? x, Indexes i = default)
            => WriteNullable<uint, Shapes_uint>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref uint[] x, Indexes i = default)
            => WriteArray<uint, Shapes_uint>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref uint?[] x, Indexes i = default)
            => WriteNullableArray<uint, Shapes_uint>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref uint x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref uint? x, Indexes i = default)
            => ReadNullable<uint, Shapes_uint>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref uint[] x, Indexes i = default)
            => ReadArray<uint, Shapes_uint>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref uint?[] x, Indexes i = default)
            => ReadNullableArray<uint, Shapes_uint>(ref p, ref x, i);
        #endregion

        #region int
        /// <summary>
        /// Same layout as the other integer groups, specialized for int through Shapes_int; the int
        /// scalar Write is also what the array helpers use for their count.
        /// </summary>
        public static void Write(this ref Formatter f, ref int x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref int? x, Indexes i = default)
            => WriteNullable<int, Shapes_int>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref int[] x, Indexes i = default)
            => WriteArray<int, Shapes_int>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref int?[] x, Indexes i = default)
            => WriteNullableArray<int, Shapes_int>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref int x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref int? x, Indexes i = default)
            => ReadNullable<int, Shapes_int>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref int[] x, Indexes i = default)
            => ReadArray<int, Shapes_int>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref int?[] x, Indexes i = default)
            => ReadNullableArray<int, Shapes_int>(ref p, ref x, i);
        #endregion

        #region ulong
        /// <summary>
        /// Same layout as the other integer groups, specialized for ulong through Shapes_ulong.
        /// </summary>
        public static void Write(this ref Formatter f, ref ulong x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref ulong? x, Indexes i = default)
            => WriteNullable<ulong, Shapes_ulong>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref ulong[] x, Indexes i = default)
            => WriteArray<ulong, Shapes_ulong>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref ulong?[] x, Indexes i = default)
            => WriteNullableArray<ulong, Shapes_ulong>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref ulong x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref ulong? x, Indexes i = default)
            => ReadNullable<ulong, Shapes_ulong>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref ulong[] x, Indexes i = default)
            => ReadArray<ulong, Shapes_ulong>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref ulong?[] x, Indexes i = default)
            => ReadNullableArray<ulong, Shapes_ulong>(ref p, ref x, i);
        #endregion

        #region long
        /// <summary>
        /// Same layout as the other integer groups, specialized for long through Shapes_long.
        /// </summary>
        public static void Write(this ref Formatter f, ref long x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref long? x, Indexes i = default)
            => WriteNullable<long, Shapes_long>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref long[] x, Indexes i = default)
            => WriteArray<long, Shapes_long>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref long?[] x, Indexes i = default)
            => WriteNullableArray<long, Shapes_long>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref long x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref long? x, Indexes i = default)
            => ReadNullable<long, Shapes_long>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref long[] x, Indexes i = default)
            => ReadArray<long, Shapes_long>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref long?[] x, Indexes i = default)
            => ReadNullableArray<long, Shapes_long>(ref p, ref x, i);
        #endregion

        #region float
        /// <summary>
        /// Same layout as the integer groups, specialized for float through Shapes_float.
        /// </summary>
        public static void Write(this ref Formatter f, ref float x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref float? x, Indexes i = default)
            => WriteNullable<float, Shapes_float>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref float[] x, Indexes i = default)
            => WriteArray<float, Shapes_float>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref float?[] x, Indexes i = default)
            => WriteNullableArray<float, Shapes_float>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref float x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref float? x, Indexes i = default)
            => ReadNullable<float, Shapes_float>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref float[] x, Indexes i = default)
            => ReadArray<float, Shapes_float>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref float?[] x, Indexes i = default)
            => ReadNullableArray<float, Shapes_float>(ref p, ref x, i);
        #endregion

        #region double
        /// <summary>
        /// Same layout as the integer groups, specialized for double through Shapes_double.
        /// </summary>
        public static void Write(this ref Formatter f, ref double x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref double? x, Indexes i = default)
            => WriteNullable<double, Shapes_double>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref double[] x, Indexes i = default)
            => WriteArray<double, Shapes_double>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref double?[] x, Indexes i = default)
            => WriteNullableArray<double, Shapes_double>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref double x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref double? x, Indexes i = default)
            => ReadNullable<double, Shapes_double>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref double[] x, Indexes i = default)
            => ReadArray<double, Shapes_double>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref double?[] x, Indexes i = default)
            => ReadNullableArray<double, Shapes_double>(ref p, ref x, i);
        #endregion

        #region TimeSpan
        /// <summary>
        /// TimeSpan values go to the Formatter's own TimeSpan overload; nullable and array forms
        /// reuse the shared helpers through Shapes_TimeSpan.
        /// </summary>
        public static void Write(this ref Formatter f, ref TimeSpan x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref TimeSpan? x, Indexes i = default)
            => WriteNullable<TimeSpan, Shapes_TimeSpan>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref TimeSpan[] x, Indexes i = default)
            => WriteArray<TimeSpan, Shapes_TimeSpan>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref TimeSpan?[] x, Indexes i = default)
            => WriteNullableArray<TimeSpan, Shapes_TimeSpan>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref TimeSpan x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref TimeSpan? x, Indexes i = default)
            => ReadNullable<TimeSpan, Shapes_TimeSpan>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref TimeSpan[] x, Indexes i = default)
            => ReadArray<TimeSpan, Shapes_TimeSpan>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref TimeSpan?[] x, Indexes i = default)
            => ReadNullableArray<TimeSpan, Shapes_TimeSpan>(ref p, ref x, i);
        #endregion

        #region DateTimeOffset
        /// <summary>
        /// DateTimeOffset values go to the Formatter's own DateTimeOffset overload; nullable and
        /// array forms reuse the shared helpers through Shapes_DateTimeOffset.
        /// </summary>
        public static void Write(this ref Formatter f, ref DateTimeOffset x, Indexes i = default)
            => f.Write(x);

        public static void Write(this ref Formatter f, ref DateTimeOffset? x, Indexes i = default)
            => WriteNullable<DateTimeOffset, Shapes_DateTimeOffset>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref DateTimeOffset[] x, Indexes i = default)
            => WriteArray<DateTimeOffset, Shapes_DateTimeOffset>(ref f, ref x, i);

        public static void Write(this ref Formatter f, ref DateTimeOffset?[] x, Indexes i = default)
            => WriteNullableArray<DateTimeOffset, Shapes_DateTimeOffset>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref DateTimeOffset x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref DateTimeOffset? x, Indexes i = default)
            => ReadNullable<DateTimeOffset, Shapes_DateTimeOffset>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref DateTimeOffset[] x, Indexes i = default)
            => ReadArray<DateTimeOffset, Shapes_DateTimeOffset>(ref p, ref x, i);

        public static bool Read(this ref Parser p, ref DateTimeOffset?[] x, Indexes i = default)
            => ReadNullableArray<DateTimeOffset, Shapes_DateTimeOffset>(ref p, ref x, i);
        #endregion

        #region string
        /// <summary>
        /// There are no string? variants because string is a reference type; a null string is
        /// handed straight to the Formatter's string Write.
        /// </summary>
        public static void Write(this ref Formatter f, ref string x, Indexes i = default)
            => f.Write(x);

        /// <summary>
        /// A null array gets the array-level null marker, while a null element is passed to the
        /// Formatter's string Write like any other string.
        /// </summary>
        public static void Write(this ref Formatter f, ref string[] x, Indexes i = default)
            => WriteArray<string, Shapes_string>(ref f, ref x, i);

        public static bool Read(this ref Parser p, ref string x, Indexes i = default)
            => p.Read(out x);

        public static bool Read(this ref Parser p, ref string[] x, Indexes i = default)
            => ReadArray<string, Shapes_string>(ref p, ref x, i);
        #endregion

        #region 拡張

        #region 配列
        public static void WriteArray<T, TWrite>(this ref Formatter f, ref T[] x, Indexes indexes = default)
            where TWrite : struct, SWrite<T>
        {
            (var index, var nextI) = indexes;
            // @s is a zero-size struct, so default is its only needed instance and creating it
            // allocates nothing.
            TWrite @s = default;
            // With an index, only x[index] is written, using the remaining indexes, and no count
            // or null marker is emitted; x must be non-null and the index in range, or the array
            // access throws. For example, index 2 on a five-element array writes just element 2.
            if (index != -1)
            {
                @s.Write(ref f, ref x[index], nextI);
                return;
            }

            // The null test comes after the index branch because that branch has already required
            // a real array.
            if (x == null)
            {
                f.WriteNull();
                return;
            }

            // The count goes first so the reader knows how many elements follow; {true, false}
            // becomes a count of 2 and then two bools.
            f.Write(x.Length);
            for (int j = 0; j < x.Length; j++) @s.Write(ref f, ref x[j], nextI);
        }

        public static bool ReadArray<T, TRead>(this ref Parser p, ref T[] x, Indexes indexes = default)
            where TRead : struct, SRead<T>
        {
            (var index, var nextI) = indexes;
            // Zero-size shape instance, as in WriteArray.
            TRead t = default;
            // With an index, the existing element is read in place and the inner result is
            // returned; the array must already exist and be long enough.
            if (index != -1)
            {
                return t.Read(ref p, ref x[index], nextI);
            }

            // A null marker produces a null array and true; the result of ReadNull is not checked
            // here.
            if (p.PeekNull())
            {
                p.ReadNull();
                x = null;
                return true;
            }
            else if (p.Read(out int length))
            {
                // A negative count cannot describe an array, so the read fails with x set to null.
                if (length < 0)
                {
                    x = null;
                    return false;
                }

                // Elements are collected into a List that grows as they arrive, then copied out
                // with ToArray. For example, a count of 3 where the third element fails leaves x
                // null and returns false, with the parser already past the first two elements.
                var items = new List<T>();
                for (int j = 0; j < length; j++)
                {
                    T item = default;
                    if (!t.Read(ref p, ref item, nextI))
                    {
                        x = null;
                        return false;
                    }

                    items.Add(item);
                }

                x = items.ToArray();
                return true;
            }
            else
            {
                x = null;
                return false;
            }
        }
        #endregion

        #region クラス
        /// <summary>
        /// A null reference becomes the null marker; otherwise the object's Discriminator is
        /// written before its own Serialize output.
        /// </summary>
        public static void WriteClass<T>(this ref Formatter f, ref T x, Indexes indexes = default)
            where T : class, ISerializable
        {
            if (x == null)
            {
                f.WriteNull();
            }
            else
            {
                // The discriminator is written even when indexes narrow to an inner part, matching
                // ReadClass, which always reads it.
                f.Write(x.Discriminator);
                x.Serialize(ref f, indexes);
            }
        }

        /// <summary>
        /// Reads the framing written by WriteClass: a null marker, or a discriminator followed by
        /// the object's Deserialize output.
        /// </summary>
        public static bool ReadClass<T, TActivator>(this ref Parser p, ref T x, Indexes indexes = default)
            where T : class, ISerializable
            where TActivator: struct, SActivator<T>
        {
            // A null marker sets x to null and counts as success.
            if (p.PeekNull())
            {
                p.ReadNull();
                x = null;
                return true;
            }

            // A failed discriminator read leaves x null and returns false.
            if (p.Read(out int discriminator))
            {
                (var index, var nextI) = indexes;
                // Only when the index is -1 is a new instance made from the discriminator by the
                // activator; otherwise the existing x is kept and must be non-null, since
                // Deserialize is called on it.
                if (index == -1)
                {
                    x = default(TActivator).CreateInstance(discriminator);
                }

                // The full Indexes value is passed on, not nextI, so the object itself consumes
                // its own index level.
                x.Deserialize(ref p, indexes);
                // True is returned once the discriminator has been read, without any outcome from
                // Deserialize being consulted.
                return true;
            }
            else
            {
                x = null;
                return false;
            }
        }

        #endregion

        #region 共通
        /// <summary>
        /// Writes with a shape chosen by the caller; since TWrite is a struct, default(TWrite) is a
        /// usable instance and each distinct shape gets its own specialized code.
        /// </summary>
        public static void Write<T, TWrite>(this ref Formatter f, ref T x, Indexes indexes = default)
            where TWrite : struct, SWrite<T>
        {
            TWrite @s = default;
            @s.Write(ref f, ref x, indexes);
        }

        /// <summary>
        /// Reads with a shape chosen by the caller and returns the shape's success flag.
        /// </summary>
        public static bool Read<T, TRead>(this ref Parser p, ref T x, Indexes indexes = default)
            where TRead : struct, SRead<T>
        {
            TRead @s = default;
            return @s.Read(ref p, ref x, indexes);
        }

        #endregion
        #endregion

        /// <summary>
        /// Chooses the Formatter overload from the static type T at run time, so callers can write
        /// any supported value without naming a shape.
        /// </summary>
        public static void Write<T>(this ref Formatter f, ref T x, Indexes i = default)
        {
            // hot path
            if (typeof(T) == typeof(bool)) { f.Write(Unsafe.As<T, bool>(ref x)); return; }
            // Each test compares T with one exact type, so Unsafe.As only ever reinterprets x as
            // the type it already is; for value-type T the comparisons are constant per
            // instantiation and the JIT drops the branches that cannot match.
            if (typeof(T) == typeof(byte)) { f.Write(Unsafe.As<T, byte>(ref x)); return; }
            if (typeof(T) == typeof(sbyte)) { f.Write(Unsafe.As<T, sbyte>(ref x)); return; }
            if (typeof(T) == typeof(ushort)) { f.Write(Unsafe.As<T, ushort>(ref x)); return; }
            if (typeof(T) == typeof(short)) { f.Write(Unsafe.As<T, short>(ref x)); return; }
            if (typeof(T) == typeof(uint)) { f.Write(Unsafe.As<T, uint>(ref x)); return; }
            if (typeof(T) == typeof(int)) { f.Write(Unsafe.As<T, int>(ref x)); return; }
            if (typeof(T) == typeof(ulong)) { f.Write(Unsafe.As<T, ulong>(ref x)); return; }
            if (typeof(T) == typeof(long)) { f.Write(Unsafe.As<T, long>(ref x)); return; }
            if (typeof(T) == typeof(float)) { f.Write(Unsafe.As<T, float>(ref x)); return; }
            if (typeof(T) == typeof(double)) { f.Write(Unsafe.As<T, double>(ref x)); return; }
            if (typeof(T) == typeof(TimeSpan)) { f.Write(Unsafe.As<T, TimeSpan>(ref x)); return; }
            if (typeof(T) == typeof(DateTimeOffset)) { f.Write(Unsafe.As<T, DateTimeOffset>(ref x)); return; }

            // Nullable primitives are matched as their own types and passed to the matching
            // f.Write overload.
            if (typeof(T) == typeof(bool?)) { f.Write(Unsafe.As<T, bool?>(ref x)); return; }
            if (typeof(T) == typeof(byte?)) { f.Write(Unsafe.As<T, byte?>(ref x)); return; }
            if (typeof(T) == typeof(sbyte?)) { f.Write(Unsafe.As<T, sbyte?>(ref x)); return; }
            if (typeof(T) == typeof(ushort?)) { f.Write(Unsafe.As<T, ushort?>(ref x)); return; }
            if (typeof(T) == typeof(short?)) { f.Write(Unsafe.As<T, short?>(ref x)); return; }
            if (typeof(T) == typeof(uint?)) { f.Write(Unsafe.As<T, uint?>(ref x)); return; }
            if (typeof(T) == typeof(int?)) { f.Write(Unsafe.As<T, int?>(ref x)); return; }
            if (typeof(T) == typeof(ulong?)) { f.Write(Unsafe.As<T, ulong?>(ref x)); return; }
            if (typeof(T) == typeof(long?)) { f.Write(Unsafe.As<T, long?>(ref x)); return; }
            if (typeof(T) == typeof(float?)) { f.Write(Unsafe.As<T, float?>(ref x)); return; }
            if (typeof(T) == typeof(double?)) { f.Write(Unsafe.As<T, double?>(ref x)); return; }
            if (typeof(T) == typeof(TimeSpan?)) { f.Write(Unsafe.As<T, TimeSpan?>(ref x)); return; }
            if (typeof(T) == typeof(DateTimeOffset?)) { f.Write(Unsafe.As<T, DateTimeOffset?>(ref x)); return; }

            // string is the last exact match; enums, nullable enums, ISerializable values and
            // nulls of other types all fall through to WriteSlow.
            if (typeof(T) == typeof(string)) { f.Write(Unsafe.As<T, string>(ref x)); return; }

            // a little slow path
            f.WriteSlow(ref x, i);
        }

        /// <summary>
        /// Handles the types Write&lt;T&gt; does not match exactly, checking ISerializable first,
        /// then enums, then null.
        /// </summary>
        static void WriteSlow<T>(this ref Formatter f, ref T x, Indexes i)
        {
            // For a value-type T the `as` boxes x; for a reference-type T a null x yields null and
            // skips the object branch.
            var poly = x as ISerializable;
            if (poly != null)
            {
                // Same framing as WriteClass, discriminator then Serialize.
                f.Write(poly.Discriminator);
                poly.Serialize(ref f, i);
                return;
            }

            // Enums are written as their underlying integer only, with no discriminator.
            if (typeof(T).IsEnum) { WriteEnum(ref f, x); return; }
            if (IsNullableEnum(typeof(T))) { WriteNullableEnum(ref f, x); return; }

            // A null reference of any other type becomes the null marker; a value-type x is never
            // null here.
            if (x == null) { f.WriteNull(); return; }

            // Any remaining non-null type is unsupported and throws.
            Throw(typeof(T));
        }

        /// <summary>
        /// True only for Nullable&lt;E&gt; where E is an enum; typeof(Color?) for an enum Color
        /// gives true, while typeof(int?) and typeof(Color) give false.
        /// </summary>
        static bool IsNullableEnum(this Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>) && t.GenericTypeArguments[0].IsEnum;

        /// <summary>
        /// Mirror of Write&lt;T&gt;: picks the Parser overload from T, checking the same types in
        /// the same order.
        /// </summary>
        public static bool Read<T>(this ref Parser p, ref T x, Indexes i = default)
        {
            // hot path
            if (typeof(T) == typeof(bool)) return p.Read(out Unsafe.As<T, bool>(ref x));
            // The out argument aliases the caller's storage for x through Unsafe.As, so the parsed
            // value lands directly in x.
            if (typeof(T) == typeof(byte)) return p.Read(out Unsafe.As<T, byte>(ref x));
            if (typeof(T) == typeof(sbyte)) return p.Read(out Unsafe.As<T, sbyte>(ref x));
            if (typeof(T) == typeof(ushort)) return p.Read(out Unsafe.As<T, ushort>(ref x));
            if (typeof(T) == typeof(short)) return p.Read(out Unsafe.As<T, short>(ref x));
            if (typeof(T) == typeof(uint)) return p.Read(out Unsafe.As<T, uint>(ref x));
            if (typeof(T) == typeof(int)) return p.Read(out Unsafe.As<T, int>(ref x));
            if (typeof(T) == typeof(ulong)) return p.Read(out Unsafe.As<T, ulong>(ref x));
            if (typeof(T) == typeof(long)) return p.Read(out Unsafe.As<T, long>(ref x));
            if (typeof(T) == typeof(float)) return p.Read(out Unsafe.As<T, float>(ref x));
            if (typeof(T) == typeof(double)) return p.Read(out Unsafe.As<T, double>(ref x));
            if (typeof(T) == typeof(TimeSpan)) return p.Read(out Unsafe.As<T, TimeSpan>(ref x));
            if (typeof(T) == typeof(DateTimeOffset)) return p.Read(out Unsafe.As<T, DateTimeOffset>(ref x));

            // Nullable primitives are read through the Parser's matching nullable overloads.
            if (typeof(T) == typeof(bool?)) return p.Read(out Unsafe.As<T, bool?>(ref x));
            if (typeof(T) == typeof(byte?)) return p.Read(out Unsafe.As<T, byte?>(ref x));
            if (typeof(T) == typeof(sbyte?)) return p.Read(out Unsafe.As<T, sbyte?>(ref x));
            if (typeof(T) == typeof(ushort?)) return p.Read(out Unsafe.As<T, ushort?>(ref x));
            if (typeof(T) == typeof(short?)) return p.Read(out Unsafe.As<T, short?>(ref x));
            if (typeof(T) == typeof(uint?)) return p.Read(out Unsafe.As<T, uint?>(ref x));
            if (typeof(T) == typeof(int?)) return p.Read(out Unsafe.As<T, int?>(ref x));
            if (typeof(T) == typeof(ulong?)) return p.Read(out Unsafe.As<T, ulong?>(ref x));
            if (typeof(T) == typeof(long?)) return p.Read(out Unsafe.As<T, long?>(ref x));
            if (typeof(T) == typeof(float?)) return p.Read(out Unsafe.As<T, float?>(ref x));
            if (typeof(T) == typeof(double?)) return p.Read(out Unsafe.As<T, double?>(ref x));
            if (typeof(T) == typeof(TimeSpan?)) return p.Read(out Unsafe.As<T, TimeSpan?>(ref x));
            if (typeof(T) == typeof(DateTimeOffset?)) return p.Read(out Unsafe.As<T, DateTimeOffset?>(ref x));

            // Anything not matched by the tests above goes to ReadSlow.
            if (typeof(T) == typeof(string)) return p.Read(out Unsafe.As<T, string>(ref x));

            // a little slow path
            return p.ReadSlow(ref x, i);
        }

        /// <summary>
        /// Handles the types Read&lt;T&gt; does not match exactly, in the order null, existing
        /// ISerializable instance, creatable ISerializable type, enum, nullable enum.
        /// </summary>
        static bool ReadSlow<T>(this ref Parser p, ref T x, Indexes i)
        {
            // The null marker is checked first for every type; x becomes default, so for an enum T
            // the result is its zero value and true.
            if (p.PeekNull())
            {
                p.ReadNull();
                x = default;
                return true;
            }

            // A non-null existing value is deserialized in place; for a struct T this works on a
            // boxed copy that is unboxed back into x.
            var poly = x as ISerializable;
            if (poly != null)
            {
                // The discriminator is read and discarded, so the object keeps the type of the
                // existing instance.
                if (p.Read(out int _))
                {
                    poly.Deserialize(ref p, i);
                    x = (T)poly;
                    // The result is x != null, which holds here because poly was non-null.
                    return x != null;
                }

                return false;
            }

            // Only a reference-type T with a null x reaches this branch, since a boxed struct is
            // never null and was handled above.
            if (typeof(ISerializable).IsAssignableFrom(typeof(T)))
            {
                if (p.Read(out int _))
                {
                    // Activator.CreateInstance<T> needs a public parameterless constructor and
                    // throws otherwise; because the discriminator is ignored, the new object is
                    // always exactly T.
                    poly = (ISerializable)Activator.CreateInstance<T>();
                    poly.Deserialize(ref p, i);
                    x = (T)poly;
                    return x != null;
                }

                return false;
            }

            // Enums are read as their underlying integer.
            if (typeof(T).IsEnum)
            {
                return ReadEnum(ref p, out x);
            }

            // A null value was already handled by the marker check above, so here a Nullable of
            // the underlying integer is read.
            if (IsNullableEnum(typeof(T))) { return ReadNullableEnum(ref p, out x); }

            // Throw always throws; the return after it only satisfies the bool signature.
            Throw(typeof(T));
            return false;
        }

        /// <summary>
        /// Writes an enum as its underlying integer type, chosen by reflection; an enum backed by
        /// byte with value 3 is written as the byte 3.
        /// </summary>
        static void WriteEnum<T>(ref Formatter f, T x)
        {
            var t = typeof(T).GetEnumUnderlyingType();
            // An enum has the same size and layout as its underlying type, so reinterpreting the
            // reference reads the stored integer directly.
            if (t == typeof(int)) { f.Write(Unsafe.As<T, int>(ref x)); return; }
            if (t == typeof(byte)) { f.Write(Unsafe.As<T, byte>(ref x)); return; }
            if (t == typeof(sbyte)) { f.Write(Unsafe.As<T, sbyte>(ref x)); return; }
            if (t == typeof(ushort)) { f.Write(Unsafe.As<T, ushort>(ref x)); return; }
            if (t == typeof(short)) { f.Write(Unsafe.As<T, short>(ref x)); return; }
            if (t == typeof(uint)) { f.Write(Unsafe.As<T, uint>(ref x)); return; }
            if (t == typeof(ulong)) { f.Write(Unsafe.As<T, ulong>(ref x)); return; }
            if (t == typeof(long)) { f.Write(Unsafe.As<T, long>(ref x)); return; }
            // Any underlying type not listed above throws.
            Throw(typeof(T));
        }

        /// <summary>
        /// Reads an enum's underlying integer straight into x's storage.
        /// </summary>
        static bool ReadEnum<T>(ref Parser p, out T x)
        {
            // x must be assigned before Unsafe.As can take a reference to it.
            x = default;
            var t = typeof(T).GetEnumUnderlyingType();
            if (t == typeof(int)) { return p.Read(out Unsafe.As<T, int>(ref x)); }
            if (t == typeof(byte)) { return p.Read(out Unsafe.As<T, byte>(ref x)); }
            if (t == typeof(sbyte)) { return p.Read(out Unsafe.As<T, sbyte>(ref x)); }
            if (t == typeof(ushort)) { return p.Read(out Unsafe.As<T, ushort>(ref x)); }
            if (t == typeof(short)) { return p.Read(out Unsafe.As<T, short>(ref x)); }
            if (t == typeof(uint)) { return p.Read(out Unsafe.As<T, uint>(ref x)); }
            if (t == typeof(ulong)) { return p.Read(out Unsafe.As<T, ulong>(ref x)); }
            if (t == typeof(long)) { return p.Read(out Unsafe.As<T, long>(ref x)); }
            // Unsupported underlying types throw; the return below only satisfies the signature.
            Throw(typeof(T));
            return false;
        }

        /// <summary>
        /// Writes Nullable&lt;E&gt; as a Nullable of E's underlying integer.
        /// </summary>
        static void WriteNullableEnum<T>(ref Formatter f, T x)
        {
            // GenericTypeArguments[0] is the enum E; Nullable<E> and Nullable of its underlying
            // type share the same layout, so the reinterpretation keeps both the has-value flag
            // and the value.
            var t = typeof(T).GenericTypeArguments[0].GetEnumUnderlyingType();
            if (t == typeof(int)) { f.Write(Unsafe.As<T, int?>(ref x)); return; }
            if (t == typeof(byte)) { f.Write(Unsafe.As<T, byte?>(ref x)); return; }
            if (t == typeof(sbyte)) { f.Write(Unsafe.As<T, sbyte?>(ref x)); return; }
            if (t == typeof(ushort)) { f.Write(Unsafe.As<T, ushort?>(ref x)); return; }
            if (t == typeof(short)) { f.Write(Unsafe.As<T, short?>(ref x)); return; }
            if (t == typeof(uint)) { f.Write(Unsafe.As<T, uint?>(ref x)); return; }
            if (t == typeof(ulong)) { f.Write(Unsafe.As<T, ulong?>(ref x)); return; }
            if (t == typeof(long)) { f.Write(Unsafe.As<T, long?>(ref x)); return; }
            Throw(typeof(T));
        }

        /// <summary>
        /// Reads a Nullable of the underlying integer directly into the Nullable&lt;E&gt; storage
        /// of x.
        /// </summary>
        static bool ReadNullableEnum<T>(ref Parser p, out T x)
        {
            // Assigned first so that Unsafe.As can take a reference to the out parameter.
            x = default;
            var t = typeof(T).GenericTypeArguments[0].GetEnumUnderlyingType();
            if (t == typeof(int)) { return p.Read(out Unsafe.As<T, int?>(ref x)); }
            if (t == typeof(byte)) { return p.Read(out Unsafe.As<T, byte?>(ref x)); }
            if (t == typeof(sbyte)) { return p.Read(out Unsafe.As<T, sbyte?>(ref x)); }
            if (t == typeof(ushort)) { return p.Read(out Unsafe.As<T, ushort?>(ref x)); }
            if (t == typeof(short)) { return p.Read(out Unsafe.As<T, short?>(ref x)); }
            if (t == typeof(uint)) { return p.Read(out Unsafe.As<T, uint?>(ref x)); }
            if (t == typeof(ulong)) { return p.Read(out Unsafe.As<T, ulong?>(ref x)); }
            if (t == typeof(long)) { return p.Read(out Unsafe.As<T, long?>(ref x)); }
            Throw(typeof(T));
            return false;
        }

        /// <summary>
        /// Throws NotSupportedException with a fixed message followed by the type name; the
        /// dispatchers reach it only for types they have no case for.
        /// </summary>
        static void Throw(Type t) => throw new NotSupportedException("ここに来るのはコード生成が何かおかしくなってる " + t);

        /// <summary>
        /// Same framing as WriteArray, but each element is dispatched through Write&lt;T&gt; at run
        /// time instead of a shape, so it works for any element type Write&lt;T&gt; supports.
        /// </summary>
        public static void Write<T>(this ref Formatter f, ref T[] x, Indexes i = default)
        {
            (var index, var nextI) = i;
            // With an index, only x[index] is written with the remaining indexes; x must be
            // non-null and the index in range.
            if (index != -1)
            {
                Write(ref f, ref x[index], nextI);
                return;
            }

            // A null array becomes the null marker.
            if (x == null)
            {
                f.WriteNull();
                return;
            }

            // Count first, then each element through the runtime dispatch.
            f.Write(x.Length);
            for (int j = 0; j < x.Length; j++) Write(ref f, ref x[j], nextI);
        }


        /// <summary>
        /// Same framing as ReadArray, with each element read through Read&lt;T&gt;.
        /// </summary>
        public static bool Read<T>(this ref Parser p, ref T[] x, Indexes i = default)
        {
            (var index, var nextI) = i;
            if (index != -1)
            {
                // With an index, the existing element is read in place; the array must already
                // exist.
                return Read(ref p, ref x[index], nextI);
            }

            // A null marker gives a null array and true.
            if (p.PeekNull())
            {
                p.ReadNull();
                x = null;
                return true;
            }
            else if (p.Read(out int length))
            {
                // A negative count is rejected with a null array and false.
                if (length < 0)
                {
                    x = null;
                    return false;
                }

                // Elements accumulate in a List and are copied out with ToArray only after all of
                // them have been read.
                var items = new List<T>();
                for (int j = 0; j < length; j++)
                {
                    T item = default;
                    // The first element that fails stops the read, leaving x null and returning
                    // false.
                    if (!Read(ref p, ref item, nextI))
                    {
                        x = null;
                        return false;
                    }

                    items.Add(item);
                }

                x = items.ToArray();
                return true;
            }
            else
            {
                x = null;
                return false;
            }
        }

        #region 共通


        /// <summary>
        /// Writes either the null marker or the value through the chosen shape, the same layout
        /// NullableShapes.Write produces.
        /// </summary>
        public static void WriteNullable<T, TWrite>(this ref Formatter f, ref T? x, Indexes indexes = default)
            where T : struct
            where TWrite : struct, SWrite<T>
        {
            if (x.HasValue)
            {
                // The value is copied because the shape takes it by ref; changes the shape makes
                // are not stored back into x.
                var value = x.GetValueOrDefault();
                TWrite write = default;
                write.Write(ref f, ref value, indexes);
            }
            else
            {
                f.WriteNull();
            }
        }

        /// <summary>
        /// Counterpart of WriteNullable; a null marker yields null and true, otherwise the shape
        /// reads the value.
        /// </summary>
        public static bool ReadNullable<T, TRead>(this ref Parser p, ref T? x, Indexes indexes = default)
            where T : struct
            where TRead : struct, SRead<T>
        {
            // Declared before the marker check so it is ready for the shape's ref parameter.
            T value = default;
            if (p.PeekNull())
            {
                p.ReadNull();
                x = null;
                return true;
            }

            TRead read = default;
            // Unlike NullableShapes.Read, a failed inner read here leaves x null instead of a
            // partial value.
            if (read.Read(ref p, ref value, indexes))
            {
                x = value;
                return true;
            }
            else
            {
                x = null;
                return false;
            }
        }


        /// <summary>
        /// Array of nullable structs: each element is written with WriteNullable, so each one may
        /// be a marker or a value.
        /// </summary>
        public static void WriteNullableArray<T, TWrite>(this ref Formatter f, ref T?[] x, Indexes indexes = default)
            where T : struct
            where TWrite : struct, SWrite<T>
        {
            (var index, var nextI) = indexes;
            // With an index, only that element is written as a marker or value; x must be non-null
            // and the index in range.
            if (index != -1)
            {
                WriteNullable<T, TWrite>(ref f, ref x[index], nextI);
                return;
            }

            if (x == null)
            {
                f.WriteNull();
                return;
            }

            // Count first, then each element; {1, null, 3} becomes a count of 3, a value, a marker
            // and a value.
            f.Write(x.Length);
            for (int j = 0; j < x.Length; j++) WriteNullable<T, TWrite>(ref f, ref x[j], nextI);
        }

        public static bool ReadNullableArray<T, TRead>(this ref Parser p, ref T?[] x, Indexes indexes = default)
            where T : struct
            where TRead : struct, SRead<T>

        {
            (var index, var nextI) = indexes;
            // With an index, the existing element is read in place through ReadNullable.
            if (index != -1)
            {
                return ReadNullable<T, TRead>(ref p, ref x[index], nextI);
            }

            // A null marker for the whole array gives a null array and true.
            if (p.PeekNull())
            {
                p.ReadNull();
                x = null;
                return true;
            }
            else if (p.Read(out int length))
            {
                // A negative count is rejected with a null array and false.
                if (length < 0)
                {
                    x = null;
                    return false;
                }

                // Elements are collected and copied into an array only after every element has
                // been read.
                var items = new List<T?>();
                for (int j = 0; j < length; j++)
                {
                    T? item = default;
                    // A null element is a success; only a failed read stops the loop.
                    if (!ReadNullable<T, TRead>(ref p, ref item, nextI))
                    {
                        x = null;
                        return false;
                    }

                    items.Add(item);
                }

                x = items.ToArray();
                return true;
            }
            else
            {
                x = null;
                return false;
            }
        }

        #endregion

        #region BindableProperty Object

        /// <summary>
        /// List counterpart of WriteArray: same null marker, int count and per-element framing, so
        /// data written from a collection matches what the array readers expect.
        /// </summary>
        public static void WriteArray<T, TWrite>(this ref Formatter f, ref ObservableCollection<T> x, Indexes indexes = default)
            where TWrite : struct, SWrite<T>
        {
            (var index, var nextI) = indexes;
            // Zero-size shape instance.
            TWrite @s = default;
            if (index != -1)
            {
                // The element is copied to a temporary because an indexer cannot be passed by ref.
                var tmp = x[index];
                @s.Write(ref f, ref tmp, nextI);
                // Storing back goes through the collection's indexer, which raises a Replace
                // change notification on the ObservableCollection even when the value did not
                // change.
                x[index] = tmp;
                return;
            }

            if (x == null)
            {
                f.WriteNull();
                return;
            }

            // The count uses Count in place of an array Length; the per-element store-backs below
            // raise change notifications the same way.
            f.Write(x.Count);
            for (int j = 0; j < x.Count; j++) { 
                var tmp = x[j];
                @s.Write(ref f, ref tmp, nextI);
                x[j] = tmp;
            }
        }

        public static bool ReadArray<T, TRead>(this ref Parser p, ref ObservableCollection<T> x, Indexes indexes = default)
            where TRead : struct, SRead<T>
        {
            (var index, var nextI) = indexes;
            // Zero-size shape instance.
            TRead t = default;
            if (index != -1)
            {
                // The index path returns what the inner read reports, and stores the temporary
                // back only when that read succeeded.
                var tmp = x[index];
                if (!t.Read(ref p, ref tmp, nextI)) return false;
                x[index] = tmp;
                return true;
            }

            // A null marker gives a null collection and true.
            if (p.PeekNull())
            {
                p.ReadNull();
                x = null;
                return true;
            }
            else if (p.Read(out int length))
            {
                // A new collection replaces x before any element is read, so an earlier collection
                // is dropped even when this read later fails.
                x = new ObservableCollection<T>();
                for (int j = 0; j < length; j++)
                {
                    T tmp = default;
                    // A failing element sets x to null and returns false.
                    if (!t.Read(ref p, ref tmp, nextI))
                    {
                        x = null;
                        return false;
                    }

                    // Each element is appended as soon as it is read.
                    x.Add(tmp);
                }

                return true;
            }
            else
            {
                x = null;
                return false;
            }
        }

        #region ObservableCollection Nullable
        /// <summary>
        /// Nullable-element list writer: the same framing as WriteNullableArray, with each element
        /// copied to a temporary and stored back through the indexer.
        /// </summary>
        public static void WriteNullableArray<T, TWrite>(this ref Formatter f, ref ObservableCollection<T?> x, Indexes indexes = default)
            where T : struct
            where TWrite : struct, SWrite<T>
        {
            (var index, var nextI) = indexes;
            // With an index, only that element is written, and storing it back raises a Replace
            // notification.
            if (index != -1)
            {
                var tmp = x[index];
                WriteNullable<T, TWrite>(ref f, ref tmp, nextI);
                x[index] = tmp;
                return;
            }

            // A null collection becomes the null marker.
            if (x == null)
            {
                f.WriteNull();
                return;
            }

            // Count first, then each element as a marker or value.
            f.Write(x.Count);
            for (int j = 0; j < x.Count; j++)
            {
                var tmp = x[j];
                WriteNullable<T, TWrite>(ref f, ref tmp, nextI);
                x[j] = tmp;
            }
        }

        /// <summary>
        /// Nullable-element version of the ObservableCollection reader. The index path again
        /// returns the inner result and stores the item back only on success.
        /// </summary>
        public static bool ReadNullableArray<T, TRead>(this ref Parser p, ref ObservableCollection<T?> x, Indexes indexes = default)
            where T : struct
            where TRead : struct, SRead<T>
        {
            (var index, var nextI) = indexes;
            // Reading one existing element needs the collection to exist and the index to be in
            // range.
            if (index != -1)
            {
                var tmp = x[index];
                if (!ReadNullable<T, TRead>(ref p, ref tmp, nextI)) return false;
                x[index] = tmp;
                return true;
            }

            // A null marker gives a null collection and true.
            if (p.PeekNull())
            {
                p.ReadNull();
                x = null;
                return true;
            }
            else if (p.Read(out int length))
            {
                // A fresh collection replaces x before the elements are read.
                x = new ObservableCollection<T?>();
                for (int j = 0; j < length; j++)
                {
                    T? tmp = default;
                    // A null element counts as success; only a failed read sets x to null and
                    // returns false.
                    if (!ReadNullable<T, TRead>(ref p, ref tmp, nextI))
                    {
                        x = null;
                        return false;
                    }

                    x.Add(tmp);
                }

                return true;
            }
            else
            {
                x = null;
                return false;
            }
        }
        #endregion
        #endregion

        #region PolyAlt

        /// <summary>
        /// Struct counterpart of WriteClass: a struct cannot be null, so no null marker is written,
        /// only the discriminator and the Serialize output.
        /// </summary>
        public static void WriteStruct<T>(this ref Formatter f, ref T x, Indexes indexes = default)
            where T : struct, ISerializable
        {
            f.Write(x.Discriminator);
            x.Serialize(ref f, indexes);
        }

        /// <summary>
        /// Reads what WriteStruct produces; there is no null check because WriteStruct never writes
        /// a marker.
        /// </summary>
        public static bool ReadStruct<T, TActivator>(this ref Parser p, ref T x, Indexes indexes = default)
            where T : struct, ISerializable
            where TActivator : SActivator<T>
        {
            // The discriminator always comes first, whether or not an index narrows the read.
            if (p.Read(out int discriminator))
            {
                (var index, var nextI) = indexes;
                // Only at index -1 is x replaced by the activator's instance for the
                // discriminator; otherwise the current value is deserialized in place, receiving
                // the full indexes.
                if (index == -1)
                {
                    x = default(TActivator).CreateInstance(discriminator);
                }

                x.Deserialize(ref p, indexes);
                return true;
            }
            else
            {
                // A failed discriminator read resets x to its default and returns false.
                x = default;
                return false;
            }
        }

        #endregion
    }
}

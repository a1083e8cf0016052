/*
 * Holds one value of several primitive, date or time types in a fixed-size struct, with a tag
 * recording which type was stored. Every value field overlaps the same eight bytes at offset 0.
 * Constructors and implicit conversions fill those bytes and set the tag. Explicit and implicit
 * cast operators check the tag before reading the bytes back, and throw InvalidCastException when
 * the tag does not fit the requested type. TryGet and ToString are built on those casts, so a tag
 * test in a cast applies to every way of reading the value.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Runtime.InteropServices;

namespace GeneratedCommon.Serialization
{
	/// <summary>
	/// With explicit layout, the fields share storage, so reading a field other than the one last
	/// written reinterprets bytes instead of converting a value.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct Number
	{
		/// <summary>
		/// All value fields start at byte 0, and a read only makes sense through the view the tag
		/// allows. Narrow views read the low bytes of the wider ones, which holds on a
		/// little-endian machine.
		/// </summary>
		[FieldOffset(0)] bool _bool;
		[FieldOffset(0)] byte _byte;
		[FieldOffset(0)] sbyte _sbyte;
		[FieldOffset(0)] short _short;
		[FieldOffset(0)] ushort _ushort;
		[FieldOffset(0)] int _int;
		[FieldOffset(0)] uint _uint;
		[FieldOffset(0)] long _long;
		[FieldOffset(0)] ulong _ulong;
		[FieldOffset(0)] float _float;
		[FieldOffset(0)] double _double;
		/// <summary>
		/// The tag sits after the eight value bytes, and every cast operator tests it before
		/// choosing which view to read.
		/// </summary>
		[FieldOffset(8)] NumberType _type;
		/// <summary>
		/// Set only for DateTimeOffset values: the offset in whole minutes. A short holds up to
		/// ±32767, well beyond the ±840 minutes (±14 hours) that DateTimeOffset allows.
		/// </summary>
		[FieldOffset(10)] short _offset;
		/// <summary>
		/// Creates a value with a tag but all value bytes zero, because the default assignment
		/// clears the whole struct first.
		/// </summary>
		internal Number(NumberType type)
		{
			// Clearing the struct before writing one field means the overlapping bytes and _offset
			// never keep leftover data.
			this = default(Number);
			_type = type;
		}
		public bool Bool { get => _bool; }
		public byte Byte { get => _byte; }
		public sbyte Sbyte { get => _sbyte; }
		public short Short { get => _short; }
		public ushort Ushort { get => _ushort; }
		public int Int { get => _int; }
		public uint Uint { get => _uint; }
		public long Long { get => _long; }
		public ulong Ulong { get => _ulong; }
		public float Float { get => _float; }
		public double Double { get => _double; }

		public NumberType Type { get => _type; }
		/// <summary>
		/// Tests the tag only; the value bytes are not inspected.
		/// </summary>
		public bool IsNull { get => _type == NumberType._null; }

		/// <summary>
		/// A bool writes only the first byte; the other seven stay zero from the default
		/// assignment.
		/// </summary>
		public Number(bool b) { this = default(Number); _bool = b; _type = NumberType._bool; }
		public static implicit operator Number(bool n) => new Number(n);
		/// <summary>
		/// A null nullable maps to default(Number), whose tag is the zero value of NumberType.
		/// </summary>
		public static implicit operator Number(bool? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		/// <summary>
		/// Returns false only when the tag is _null. Any other tag goes through the cast, which
		/// throws InvalidCastException on a mismatch instead of returning false.
		/// </summary>
		public bool TryGet(out bool n)
		{
			if (IsNull)
			{
				n = default(bool);
				return false;
			}
			else
			{
				n = (bool)this;
				return true;
			}
		}
		/// <summary>
		/// A nullable out value is still set from the non-nullable cast, so it is never null when
		/// true is returned.
		/// </summary>
		public bool TryGet(out bool? n)
		{
			if (IsNull)
			{
				n = default(bool?);
				return false;
			}
			else
			{
				n = (bool)this;
				return true;
			}
		}
		/// <summary>
		/// An unsigned value is written through _ulong, which zero-extends it across all eight
		/// bytes. For example, 200 read through _int gives 200, and read through _sbyte gives -56.
		/// </summary>
		public Number(byte b) { this = default(Number); _ulong = b; _type = NumberType._byte; }
		public static implicit operator Number(byte n) => new Number(n);
		public static implicit operator Number(byte? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out byte n)
		{
			if (IsNull)
			{
				n = default(byte);
				return false;
			}
			else
			{
				n = (byte)this;
				return true;
			}
		}
		public bool TryGet(out byte? n)
		{
			if (IsNull)
			{
				n = default(byte?);
				return false;
			}
			else
			{
				n = (byte)this;
				return true;
			}
		}
		/// <summary>
		/// A signed value is written through _long, which sign-extends it. For example, sbyte -1
		/// fills all eight bytes with 0xFF, so _int reads -1, _byte reads 255 and _ulong reads
		/// 18446744073709551615.
		/// </summary>
		public Number(sbyte b) { this = default(Number); _long = b; _type = NumberType._sbyte; }
		public static implicit operator Number(sbyte n) => new Number(n);
		public static implicit operator Number(sbyte? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out sbyte n)
		{
			if (IsNull)
			{
				n = default(sbyte);
				return false;
			}
			else
			{
				n = (sbyte)this;
				return true;
			}
		}
		public bool TryGet(out sbyte? n)
		{
			if (IsNull)
			{
				n = default(sbyte?);
				return false;
			}
			else
			{
				n = (sbyte)this;
				return true;
			}
		}
		public Number(short b) { this = default(Number); _long = b; _type = NumberType._short; }
		public static implicit operator Number(short n) => new Number(n);
		public static implicit operator Number(short? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out short n)
		{
			if (IsNull)
			{
				n = default(short);
				return false;
			}
			else
			{
				n = (short)this;
				return true;
			}
		}
		public bool TryGet(out short? n)
		{
			if (IsNull)
			{
				n = default(short?);
				return false;
			}
			else
			{
				n = (short)this;
				return true;
			}
		}
		public Number(ushort b) { this = default(Number); _ulong = b; _type = NumberType._ushort; }
		public static implicit operator Number(ushort n) => new Number(n);
		public static implicit operator Number(ushort? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out ushort n)
		{
			if (IsNull)
			{
				n = default(ushort);
				return false;
			}
			else
			{
				n = (ushort)this;
				return true;
			}
		}
		public bool TryGet(out ushort? n)
		{
			if (IsNull)
			{
				n = default(ushort?);
				return false;
			}
			else
			{
				n = (ushort)this;
				return true;
			}
		}
		/// <summary>
		/// Because an int is stored sign-extended in _long, casting it back to long returns the
		/// same value, including negatives.
		/// </summary>
		public Number(int b) { this = default(Number); _long = b; _type = NumberType._int; }
		public static implicit operator Number(int n) => new Number(n);
		public static implicit operator Number(int? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out int n)
		{
			if (IsNull)
			{
				n = default(int);
				return false;
			}
			else
			{
				n = (int)this;
				return true;
			}
		}
		public bool TryGet(out int? n)
		{
			if (IsNull)
			{
				n = default(int?);
				return false;
			}
			else
			{
				n = (int)this;
				return true;
			}
		}
		/// <summary>
		/// A uint is zero-extended, so 4294967295 read through _long stays 4294967295, while _int
		/// reads -1.
		/// </summary>
		public Number(uint b) { this = default(Number); _ulong = b; _type = NumberType._uint; }
		public static implicit operator Number(uint n) => new Number(n);
		public static implicit operator Number(uint? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out uint n)
		{
			if (IsNull)
			{
				n = default(uint);
				return false;
			}
			else
			{
				n = (uint)this;
				return true;
			}
		}
		public bool TryGet(out uint? n)
		{
			if (IsNull)
			{
				n = default(uint?);
				return false;
			}
			else
			{
				n = (uint)this;
				return true;
			}
		}
		public Number(long b) { this = default(Number); _long = b; _type = NumberType._long; }
		public static implicit operator Number(long n) => new Number(n);
		public static implicit operator Number(long? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out long n)
		{
			if (IsNull)
			{
				n = default(long);
				return false;
			}
			else
			{
				n = (long)this;
				return true;
			}
		}
		public bool TryGet(out long? n)
		{
			if (IsNull)
			{
				n = default(long?);
				return false;
			}
			else
			{
				n = (long)this;
				return true;
			}
		}
		public Number(ulong b) { this = default(Number); _ulong = b; _type = NumberType._ulong; }
		public static implicit operator Number(ulong n) => new Number(n);
		public static implicit operator Number(ulong? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out ulong n)
		{
			if (IsNull)
			{
				n = default(ulong);
				return false;
			}
			else
			{
				n = (ulong)this;
				return true;
			}
		}
		public bool TryGet(out ulong? n)
		{
			if (IsNull)
			{
				n = default(ulong?);
				return false;
			}
			else
			{
				n = (ulong)this;
				return true;
			}
		}
		/// <summary>
		/// A float fills only four bytes; the upper four stay zero. The float tag is outside the
		/// integer range check, so the integer casts throw instead of reading these bits.
		/// </summary>
		public Number(float b) { this = default(Number); _float = b; _type = NumberType._float; }
		public static implicit operator Number(float n) => new Number(n);
		public static implicit operator Number(float? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out float n)
		{
			if (IsNull)
			{
				n = default(float);
				return false;
			}
			else
			{
				n = (float)this;
				return true;
			}
		}
		public bool TryGet(out float? n)
		{
			if (IsNull)
			{
				n = default(float?);
				return false;
			}
			else
			{
				n = (float)this;
				return true;
			}
		}
		/// <summary>
		/// A double uses all eight bytes, and its tag lets both the float and double casts read it.
		/// </summary>
		public Number(double b) { this = default(Number); _double = b; _type = NumberType._double; }
		public static implicit operator Number(double n) => new Number(n);
		public static implicit operator Number(double? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out double n)
		{
			if (IsNull)
			{
				n = default(double);
				return false;
			}
			else
			{
				n = (double)this;
				return true;
			}
		}
		public bool TryGet(out double? n)
		{
			if (IsNull)
			{
				n = default(double?);
				return false;
			}
			else
			{
				n = (double)this;
				return true;
			}
		}
		/// <summary>
		/// Only Ticks is kept, so the DateTime produced by the cast back is built from ticks alone
		/// and has Kind Unspecified.
		/// </summary>
		public Number(DateTime b) { this = default(Number); _long = b.Ticks; _type = NumberType._DateTime; }
		public static implicit operator Number(DateTime n) => new Number(n);
		public static implicit operator Number(DateTime? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out DateTime n)
		{
			if (IsNull)
			{
				n = default(DateTime);
				return false;
			}
			else
			{
				n = (DateTime)this;
				return true;
			}
		}
		public bool TryGet(out DateTime? n)
		{
			if (IsNull)
			{
				n = default(DateTime?);
				return false;
			}
			else
			{
				n = (DateTime)this;
				return true;
			}
		}
		/// <summary>
		/// Stores the local clock ticks and the offset in minutes. For example, an offset of +05:30
		/// gives TotalMinutes 330, and the cast back rebuilds it with TimeSpan.FromMinutes(330).
		/// </summary>
		public Number(DateTimeOffset b) { this = default(Number); _long = b.Ticks; _offset = (short)b.Offset.TotalMinutes; _type = NumberType._DateTimeOffset; }
		public static implicit operator Number(DateTimeOffset n) => new Number(n);
		public static implicit operator Number(DateTimeOffset? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out DateTimeOffset n)
		{
			if (IsNull)
			{
				n = default(DateTimeOffset);
				return false;
			}
			else
			{
				n = (DateTimeOffset)this;
				return true;
			}
		}
		public bool TryGet(out DateTimeOffset? n)
		{
			if (IsNull)
			{
				n = default(DateTimeOffset?);
				return false;
			}
			else
			{
				n = (DateTimeOffset)this;
				return true;
			}
		}
		/// <summary>
		/// Stored as signed ticks in _long, so negative durations round-trip.
		/// </summary>
		public Number(TimeSpan b) { this = default(Number); _long = b.Ticks; _type = NumberType._TimeSpan; }
		public static implicit operator Number(TimeSpan n) => new Number(n);
		public static implicit operator Number(TimeSpan? n) => n.HasValue ? new Number(n.GetValueOrDefault()) : default(Number);
		public bool TryGet(out TimeSpan n)
		{
			if (IsNull)
			{
				n = default(TimeSpan);
				return false;
			}
			else
			{
				n = (TimeSpan)this;
				return true;
			}
		}
		public bool TryGet(out TimeSpan? n)
		{
			if (IsNull)
			{
				n = default(TimeSpan?);
				return false;
			}
			else
			{
				n = (TimeSpan)this;
				return true;
			}
		}
		/// <summary>
		/// Integer casts accept any tag whose value lies between _byte and _ulong and read the low
		/// bytes with no range check. For example, an int 300 cast to byte yields 44, and an int -1
		/// cast to uint yields 4294967295.
		/// </summary>
		public static explicit operator byte(Number n) => n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._byte : throw new InvalidCastException("cannot convert to byte. actual: " + n._type);
		/// <summary>
		/// Each nullable cast first maps the _null tag to null, then applies the same test as its
		/// non-nullable form.
		/// </summary>
		public static explicit operator byte?(Number n) => n._type == NumberType._null ? default(byte?) : n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._byte : throw new InvalidCastException("cannot convert to byte. actual: " + n._type);
		public static explicit operator sbyte(Number n) => n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._sbyte : throw new InvalidCastException("cannot convert to sbyte. actual: " + n._type);
		public static explicit operator sbyte?(Number n) => n._type == NumberType._null ? default(sbyte?) : n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._sbyte : throw new InvalidCastException("cannot convert to sbyte. actual: " + n._type);
		public static explicit operator short(Number n) => n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._short : throw new InvalidCastException("cannot convert to short. actual: " + n._type);
		public static explicit operator short?(Number n) => n._type == NumberType._null ? default(short?) : n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._short : throw new InvalidCastException("cannot convert to short. actual: " + n._type);
		public static explicit operator ushort(Number n) => n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._ushort : throw new InvalidCastException("cannot convert to ushort. actual: " + n._type);
		public static explicit operator ushort?(Number n) => n._type == NumberType._null ? default(ushort?) : n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._ushort : throw new InvalidCastException("cannot convert to ushort. actual: " + n._type);
		/// <summary>
		/// Unlike the other integer casts, the int and int? conversions are implicit, so using a
		/// Number where an int is expected can throw InvalidCastException without a visible cast.
		/// </summary>
		public static implicit operator int(Number n) => n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._int : throw new InvalidCastException("cannot convert to int. actual: " + n._type);
		public static implicit operator int?(Number n) => n._type == NumberType._null ? default(int?) : n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._int : throw new InvalidCastException("cannot convert to int. actual: " + n._type);
		public static explicit operator uint(Number n) => n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._uint : throw new InvalidCastException("cannot convert to uint. actual: " + n._type);
		public static explicit operator uint?(Number n) => n._type == NumberType._null ? default(uint?) : n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._uint : throw new InvalidCastException("cannot convert to uint. actual: " + n._type);
		public static explicit operator long(Number n) => n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._long : throw new InvalidCastException("cannot convert to long. actual: " + n._type);
		public static explicit operator long?(Number n) => n._type == NumberType._null ? default(long?) : n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._long : throw new InvalidCastException("cannot convert to long. actual: " + n._type);
		public static explicit operator ulong(Number n) => n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._ulong : throw new InvalidCastException("cannot convert to ulong. actual: " + n._type);
		public static explicit operator ulong?(Number n) => n._type == NumberType._null ? default(ulong?) : n._type >= NumberType._byte && n._type <= NumberType._ulong ? n._ulong : throw new InvalidCastException("cannot convert to ulong. actual: " + n._type);
		/// <summary>
		/// Accepts only float and double tags and narrows a double with a float cast, which can
		/// lose precision. Integer tags throw even though their value would fit.
		/// </summary>
		public static explicit operator float(Number n) => n._type == NumberType._float ? n._float : n._type == NumberType._double ? (float)n._double : throw new InvalidCastException("cannot convert to float. actual: " + n._type);
		public static explicit operator float?(Number n) => n._type == NumberType._null ? default(float?) : n._type == NumberType._float ? n._float : n._type == NumberType._double ? (float)n._double : throw new InvalidCastException("cannot convert to float. actual: " + n._type);
		/// <summary>
		/// A stored float widens to double exactly.
		/// </summary>
		public static explicit operator double(Number n) => n._type == NumberType._float ? n._float : n._type == NumberType._double ? n._double : throw new InvalidCastException("cannot convert to double. actual: " + n._type);
		public static implicit operator double?(Number n) => n._type == NumberType._null ? default(double?) : n._type == NumberType._float ? n._float : n._type == NumberType._double ? n._double : throw new InvalidCastException("cannot convert to double. actual: " + n._type);
		/// <summary>
		/// Only the _bool tag passes, so a stored integer 1 does not convert to true.
		/// </summary>
		public static implicit operator bool(Number n) => n._type == NumberType._bool ? n._bool : throw new InvalidCastException("cannot convert to bool. actual: " + n._type);
		public static implicit operator bool?(Number n) => n._type == NumberType._null ? default(bool?) : n._type == NumberType._bool ? n._bool : throw new InvalidCastException("cannot convert to bool. actual: " + n._type);
		/// <summary>
		/// Rebuilds the DateTime from ticks with no Kind.
		/// </summary>
		public static explicit operator DateTime(Number n) => n._type == NumberType._DateTime ? new DateTime(n._long) : throw new InvalidCastException("cannot convert to DateTime. actual: " + n._type);
		public static explicit operator DateTime?(Number n) => n._type == NumberType._null ? default(DateTime?) : n._type == NumberType._DateTime ? new DateTime(n._long) : throw new InvalidCastException("cannot convert to DateTime. actual: " + n._type);
		/// <summary>
		/// The non-nullable DateTimeOffset conversion is implicit, but the nullable one is
		/// explicit.
		/// </summary>
		public static implicit operator DateTimeOffset(Number n) => n._type == NumberType._DateTimeOffset ? new DateTimeOffset(n._long, TimeSpan.FromMinutes(n._offset)) : throw new InvalidCastException("cannot convert to DateTimeOffset. actual: " + n._type);
		public static explicit operator DateTimeOffset?(Number n) => n._type == NumberType._null ? default(DateTimeOffset?) : n._type == NumberType._DateTimeOffset ? new DateTimeOffset(n._long, TimeSpan.FromMinutes(n._offset)) : throw new InvalidCastException("cannot convert to DateTimeOffset. actual: " + n._type);
		/// <summary>
		/// TimeSpan.FromTicks reverses the Ticks stored by the TimeSpan constructor.
		/// </summary>
		public static explicit operator TimeSpan(Number n) => n._type == NumberType._TimeSpan ? TimeSpan.FromTicks(n._long) : throw new InvalidCastException("cannot convert to TimeSpan. actual: " + n._type);
		public static explicit operator TimeSpan?(Number n) => n._type == NumberType._null ? default(TimeSpan?) : n._type == NumberType._TimeSpan ? TimeSpan.FromTicks(n._long) : throw new InvalidCastException("cannot convert to TimeSpan. actual: " + n._type);

		/// <summary>
		/// Dispatches on the tag and formats through the matching cast, so output follows each
		/// type's default ToString and the current culture. A _null tag or a tag with no case gives
		/// an empty string.
		/// </summary>
		public override string ToString()
		{
			switch (_type)
			{
				case NumberType._null:
					return "";
				case NumberType._bool:
					return ((bool)this).ToString();
				case NumberType._byte:
					return ((byte)this).ToString();
				case NumberType._sbyte:
					return ((sbyte)this).ToString();
				case NumberType._short:
					return ((short)this).ToString();
				case NumberType._ushort:
					return ((ushort)this).ToString();
				case NumberType._int:
					return ((int)this).ToString();
				case NumberType._uint:
					return ((uint)this).ToString();
				case NumberType._long:
					return ((long)this).ToString();
				case NumberType._ulong:
					return ((ulong)this).ToString();
				case NumberType._float:
					return ((float)this).ToString();
				case NumberType._double:
					return ((double)this).ToString();
				case NumberType._DateTime:
					return ((DateTime)this).ToString();
				case NumberType._DateTimeOffset:
					return ((DateTimeOffset)this).ToString();
				case NumberType._TimeSpan:
					return ((TimeSpan)this).ToString();
				default:
					return "";
			}
		}
	}
}

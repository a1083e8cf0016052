/*
 * Packs 64 boolean flags into one long, with indexed get and set, XOR flipping, and
 * allocation-free enumeration of the bits through struct enumerators. Take and GetEnumerator hand
 * the current long by value to TakeBitsEnumerable and TakeBitsEnumerator, so an enumeration sees
 * the bits as they were when it started. Equality, hashing and serialization all work on the
 * single long, and Shapes and Serialize write it by treating the struct as that long.
 */
using GeneratedCommon.Perf.Serialization;
using WelneLio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.CommonTypes
{
public struct BitArray64 : IEnumerable<bool>, IEnumerable
	, ITypeAlias<long>
	, IEquatable<BitArray64>
	, ISerializable
{
	private long _value;
	public bool this[int index]
	{
		get => _value.GetBit(index);
		set => _value.SetBit(index, value);
	}

	/// <summary>
	/// C# masks a long shift count to six bits, so 1L &lt;&lt; 64 would be 1 and give 0; counts of
	/// 64 or more therefore take -1L, all bits set. Filled(3) gives (1 &lt;&lt; 3) - 1 = 7, bits 0
	/// to 2 set, and Filled(0) gives 0.
	/// </summary>
	public static BitArray64 Filled(int count) => new BitArray64(count >= 64 ? -1L : ((1L << count) - 1L));

	public void Flip(int index)
	{
		_value ^= (1L << index);
	}

	public TakeBitsEnumerable Take(int count) => new TakeBitsEnumerable(_value, count);

	/// <summary>
	/// Returns the struct type so foreach needs no boxing; the interface versions below box it.
	/// This form yields all 64 bits, index 0 first.
	/// </summary>
	public TakeBitsEnumerator GetEnumerator() => new TakeBitsEnumerator(_value, 64);
	IEnumerator<bool> IEnumerable<bool>.GetEnumerator() => GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

	public struct TakeBitsEnumerable : IEnumerable<bool>, IEnumerable
	{
		readonly long _value;
		readonly int _count;

		public TakeBitsEnumerable(long value, int count)
		{
			_value = value;
			_count = count;
		}

		public TakeBitsEnumerator GetEnumerator() => new TakeBitsEnumerator(_value, _count);
		IEnumerator<bool> IEnumerable<bool>.GetEnumerator() => GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
	public struct TakeBitsEnumerator : IEnumerator<bool>, IEnumerator, IDisposable
	{
		readonly long _value;
		readonly int _count;
		int _i;

		internal TakeBitsEnumerator(long value, int count)
		{
			_value = value;
			_count = count;
			// Starts before the first bit so the first MoveNext moves to index 0; with a count of
			// zero or less, MoveNext is false at once.
			_i = -1;
		}

		public bool Current => _value.GetBit(_i);

		public bool MoveNext() => ++_i < _count;

		object IEnumerator.Current => Current;

		void IEnumerator.Reset() => throw new NotSupportedException();

		void IDisposable.Dispose()
		{}
	}

	public long Value => _value;

	public BitArray64(long value)
	{
		_value = value;
	}
	public static explicit operator long(BitArray64 x) => x._value;
	public static explicit operator BitArray64(long x) => new BitArray64(x);
	public static bool operator ==(BitArray64 x, BitArray64 y) => (x._value == y._value);
	public static bool operator !=(BitArray64 x, BitArray64 y) => (x._value != y._value);

	public bool Equals(BitArray64 other) => _value.Equals(other._value);
	public override bool Equals(object obj) {
		if(obj is BitArray64 other) {
			return _value.Equals(other._value);
		}
		return false;
	}
	public override int GetHashCode() => _value.GetHashCode();

	public struct Shapes : SActivator<BitArray64>, SRead<BitArray64>, SWrite<BitArray64>
	{
		public BitArray64 CreateInstance(int discriminator) => default(BitArray64);
		/// <summary>
		/// Unsafe.As works here because the long is the struct's only field, so the struct and the
		/// long share one layout.
		/// </summary>
		public void Write(ref Formatter f, ref BitArray64 x, Indexes i = default)
			=> f.Write(ref Unsafe.As<BitArray64, long>(ref x), i);
		/// <summary>
		/// Reads into a local long, wraps it in x and returns the parser's result.
		/// </summary>
		public bool Read(ref Parser p, ref BitArray64 x, Indexes i = default)
		{
			long v = default(long);
			var r = p.Read(ref v, i);
			x = (BitArray64)v;
			return r;
		}
	}
	public int Discriminator => default;

	public void Serialize(ref Formatter f, Indexes i = default)
		=> f.Write(ref Unsafe.As<BitArray64, long>(ref this), i);
	public void Deserialize(ref Parser p, Indexes i = default)
		=> p.Read(ref Unsafe.As<BitArray64, long>(ref this), i);
	object ITypeAlias.Value => _value;
}
}

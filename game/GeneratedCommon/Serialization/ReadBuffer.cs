/*
 * Reads values in sequence from a byte array between a start position and an exclusive end. Each
 * read checks the remaining length, throws FormatException when input is short, and advances the
 * position by the bytes consumed.
 */
using System;
using System.Text;
using GeneratedCommon.Collections;
namespace GeneratedCommon.Serialization
{
	/// <summary>
	/// This is a struct, so a copy passed by value carries its own position, and reading from it
	/// does not advance the original.
	/// </summary>
	public struct ReadBuffer
	{
		byte[] Array;
		int Offset;
		/// <summary>
		/// This is the exclusive end index, so the bytes left to read are Last - Offset.
		/// </summary>
		int Last;

		public bool IsEmpty => Offset == Last;
		/// <summary>
		/// A segment becomes the range [Offset, Offset + Count).
		/// </summary>
		public ReadBuffer(ArraySegment<byte> a) : this(a.Array, a.Offset, a.Offset + a.Count) { }
		public ReadBuffer(byte[] array, int offset, int last)
		{
			this.Array = array;
			this.Offset = offset;
			this.Last = last;
		}

		/// <summary>
		/// At the end this throws FormatException instead of an index error, and Offset stays
		/// unchanged.
		/// </summary>
		public byte ReadByte()
		{
			if (Last == Offset) throw new FormatException();
			var v = Array[Offset];
			Offset += 1;
			return v;
		}
		public string ReadString(Encoding enc, int length)
		{
			// Rejects negative lengths and overreads. For example, with Offset 10 and Last 14, a
			// length of 5 fails because only 4 bytes remain.
			if (length < 0 || Last - Offset < length) throw new FormatException();
			var s = enc.GetString(Array, Offset, length);
			Offset += length;
			return s;
		}
		public byte[] ReadBytes(int length)
		{
			if (length < 0 || Last - Offset < length) throw new FormatException();
			var r = new byte[length];
			System.Array.Copy(Array, Offset, r, 0, length);
			Offset += length;
			return r;
		}
		public ushort ReadUInt16()
		{
			// Fixed-width reads check the whole width before reading, and byte order is left to
			// ByteArrayExtensions.
			if (Last < Offset + 2) throw new FormatException();
			var v = ByteArrayExtensions.ReadUInt16(Array, Offset);
			Offset += 2;
			return v;
		}
		public uint ReadUInt32()
		{
			if (Last < Offset + 4) throw new FormatException();
			var v = ByteArrayExtensions.ReadUInt32(Array, Offset);
			Offset += 4;
			return v;
		}
		public ulong ReadUInt64()
		{
			if (Last < Offset + 8) throw new FormatException();
			var v = ByteArrayExtensions.ReadUInt64(Array, Offset);
			Offset += 8;
			return v;
		}

		public short ReadInt16()
		{
			if (Last < Offset + 2) throw new FormatException();
			var v = ByteArrayExtensions.ReadInt16(Array, Offset);
			Offset += 2;
			return v;
		}
		public int ReadInt32()
		{
			if (Last < Offset + 4) throw new FormatException();
			var v = ByteArrayExtensions.ReadInt32(Array, Offset);
			Offset += 4;
			return v;
		}
		public long ReadInt64()
		{
			if (Last < Offset + 8) throw new FormatException();
			var v = ByteArrayExtensions.ReadInt64(Array, Offset);
			Offset += 8;
			return v;
		}
		public float ReadSingle()
		{
			if (Last < Offset + 4) throw new FormatException();
			var v = ByteArrayExtensions.ReadSingle(Array, Offset);
			Offset += 4;
			return v;
		}
		public double ReadDouble()
		{
			if (Last < Offset + 8) throw new FormatException();
			var v = ByteArrayExtensions.ReadDouble(Array, Offset);
			Offset += 8;
			return v;
		}
	}
}

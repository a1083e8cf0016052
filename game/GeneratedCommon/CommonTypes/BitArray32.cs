/*
 * Packs 32 booleans into one int and exposes them through an indexer, a bulk fill, a single-bit
 * flip and struct enumerators that walk the bits from index 0 upward. Flip and Filled treat index
 * n as the bit 1 << n. An enumerator copies the int when it is created, so later changes to the
 * array are not seen by a running loop. The value converts explicitly to and from int, compares
 * and hashes as that int, and serializes as a single int.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GeneratedCommon.Perf.Serialization;
using WelneLio;

namespace GeneratedCommon.CommonTypes
{
    public struct BitArray32 : IEnumerable<bool>, ITypeAlias<int>, IEquatable<BitArray32>, ISerializable
    {
        private int _value;

        public bool this[int index] {
            get => _value.GetBit(index);
            set => _value.SetBit(index, value);
        }

        /// <summary>
        /// Sets the low count bits: Filled(5) gives (1 &lt;&lt; 5) - 1 = 31, which is bits 0 to 4,
        /// and Filled(0) gives 0. A count of 32 or more returns -1, all bits set, because an int
        /// shift by 32 wraps to a shift of 0 and would yield 1 - 1 = 0.
        /// </summary>
        public static BitArray32 Filled(int count) => new BitArray32(count >= 32 ? -1 : (1 << count) - 1);
        /// <summary>
        /// XOR toggles one bit, and C# masks the shift count to its low five bits, so an index of
        /// 33 toggles bit 1. Called on a readonly field or a returned value, it changes only a
        /// temporary copy.
        /// </summary>
        public void Flip(int index) => _value ^= (1 << index);
         
        /// <summary>
        /// Yields bits 0 through count - 1 of the value as it is at this call.
        /// </summary>
        public TakeBitsEnumerable Take(int count) => new TakeBitsEnumerable(_value, count);

        public struct TakeBitsEnumerable : IEnumerable<bool>
        {
            private readonly int _value, _count;

            public TakeBitsEnumerable(int value, int count)
            {
                _value = value;
                _count = count;
            }

            public TakeBitsEnumerator GetEnumerator() => new TakeBitsEnumerator(_value, _count);

            IEnumerator<bool> IEnumerable<bool>.GetEnumerator() => GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
        /// <summary>
        /// A plain foreach walks all 32 bits.
        /// </summary>
        public TakeBitsEnumerator GetEnumerator() => new TakeBitsEnumerator(_value, 32);
        IEnumerator<bool> IEnumerable<bool>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct TakeBitsEnumerator : IEnumerator<bool>
        {
            private readonly int _value, _count;
            private int _i;

            internal TakeBitsEnumerator(int value, int count)
            {
                _value  = value;
                _count  = count;
                // Starting at -1 lets the first MoveNext step onto bit 0 before Current is read.
                // Reset is unsupported, so walking the bits again needs a new enumerator.
                _i      = -1;
            }

            public bool Current => _value.GetBit(_i);
            public bool MoveNext() => ++_i < _count;

            object IEnumerator.Current => Current;
            void IEnumerator.Reset() => throw new NotSupportedException();
            void IDisposable.Dispose()
            {
            }
        }

        public BitArray32(int value) => _value = value;
        public int Value => _value;
        object ITypeAlias.Value => _value;


        public static explicit operator int(BitArray32 x) => x._value;

        public static explicit operator BitArray32(int x) => new BitArray32(x);
        
        public static bool operator ==(BitArray32 x, BitArray32 y) => x._value == y._value;

        public static bool operator !=(BitArray32 x, BitArray32 y) => !(x._value == y._value);


        public bool Equals(BitArray32 other) => _value.Equals(other._value);

        public override bool Equals(object obj) => obj is BitArray32 s && _value.Equals(s._value);

        public override int GetHashCode() => _value.GetHashCode();


        #region serialize

        public int Discriminator => 0;

        public void Serialize(ref Formatter f, Indexes i = default) => f.Write(ref BitArray32Extensions.ValueRef(ref this), i);
        public void Deserialize(ref Parser p, Indexes i = default) => p.Read(ref BitArray32Extensions.ValueRef(ref this), i);

        public struct Shapes : SActivator<BitArray32>, SRead<BitArray32>, SWrite<BitArray32>
        {
            public BitArray32 CreateInstance(int discriminator) => default;

            public void Write(ref Formatter f, ref BitArray32 x, Indexes i = default) => f.Write(ref BitArray32Extensions.ValueRef(ref x), i);

            public bool Read(ref Parser p, ref BitArray32 x, Indexes i = default)
            {
                int v = default;
                var b = p.Read(ref v, i);
                x = (BitArray32)v;
                return b;
            }
        }

        #endregion 
    }
}

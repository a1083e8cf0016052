#nullable enable
using System;
using System.Text;

namespace GeneratedCommon.Perf.Serialization
{
    /// <summary>
    /// A path of up to seven indices naming a place inside a model; the empty path (default) names
    /// the whole model.
    /// </summary>
    public readonly struct Indexes : IEquatable<Indexes>
    {
        public static readonly Indexes Empty = default;

        readonly int _1, _2, _3, _4, _5, _6, _7;
        readonly byte _length;

        Indexes(int length, int i1, int i2, int i3, int i4, int i5, int i6, int i7)
        {
            _length = (byte)length;
            _1 = i1; _2 = i2; _3 = i3; _4 = i4; _5 = i5; _6 = i6; _7 = i7;
        }

        public Indexes(int i1) : this(1, i1, 0, 0, 0, 0, 0, 0) { }
        public Indexes(int i1, int i2) : this(2, i1, i2, 0, 0, 0, 0, 0) { }
        public Indexes(int i1, int i2, int i3) : this(3, i1, i2, i3, 0, 0, 0, 0) { }
        public Indexes(int i1, int i2, int i3, int i4) : this(4, i1, i2, i3, i4, 0, 0, 0) { }
        public Indexes(int i1, int i2, int i3, int i4, int i5) : this(5, i1, i2, i3, i4, i5, 0, 0) { }
        public Indexes(int i1, int i2, int i3, int i4, int i5, int i6) : this(6, i1, i2, i3, i4, i5, i6, 0) { }
        public Indexes(int i1, int i2, int i3, int i4, int i5, int i6, int i7) : this(7, i1, i2, i3, i4, i5, i6, i7) { }

        public int Length => _length;

        int this[int n] => n switch { 0 => _1, 1 => _2, 2 => _3, 3 => _4, 4 => _5, 5 => _6, _ => _7 };

        /// <summary>
        /// True when one path lies on the other: the shorter one is a prefix of the longer, so a
        /// change of a parent, of the place itself or of anything below it matches.
        /// </summary>
        public bool Match(Indexes prefix)
        {
            var n = Math.Min(Length, prefix.Length);
            for (var k = 0; k < n; k++)
                if (this[k] != prefix[k]) return false;
            return true;
        }

        /// <summary>
        /// RankN when both paths have the same length of at most three and only component N
        /// differs; Intra (written in full) otherwise.
        /// </summary>
        public IndexesDeltaMode Delta(Indexes prev)
        {
            if (Length != prev.Length || Length == 0 || Length > 3) return IndexesDeltaMode.Intra;
            var changed = -1;
            for (var k = 0; k < Length; k++)
            {
                if (this[k] == prev[k]) continue;
                if (changed != -1) return IndexesDeltaMode.Intra;
                changed = k;
            }
            return changed switch
            {
                0 => IndexesDeltaMode.Rank1,
                1 => IndexesDeltaMode.Rank2,
                2 => IndexesDeltaMode.Rank3,
                _ => IndexesDeltaMode.Intra,
            };
        }

        public Indexes Append(int i)
        {
            var n = Length;
            if (n >= 7) throw new InvalidOperationException("Indexes holds at most 7 components");
            // Components past Length are 0, so only slot n takes the new value.
            return new Indexes(n + 1, n == 0 ? i : _1, n == 1 ? i : _2, n == 2 ? i : _3, n == 3 ? i : _4,
                n == 4 ? i : _5, n == 5 ? i : _6, n == 6 ? i : _7);
        }

        public Indexes Append(int i1, int i2) => Append(i1).Append(i2);

        /// <summary>
        /// Splits off the first component; head is -1 and rest empty for the empty path.
        /// </summary>
        public void Deconstruct(out int head, out Indexes rest)
        {
            head = Length == 0 ? -1 : _1;
            rest = Length <= 1 ? Empty : new Indexes(Length - 1, _2, _3, _4, _5, _6, _7, 0);
        }

        /// <summary>
        /// Components past Length come out as -1, as the head of the empty path does.
        /// </summary>
        public void Deconstruct(out int i1, out int i2, out int i3, out int i4)
        {
            i1 = Length > 0 ? _1 : -1; i2 = Length > 1 ? _2 : -1; i3 = Length > 2 ? _3 : -1; i4 = Length > 3 ? _4 : -1;
        }

        public void Deconstruct(out int i1, out int i2, out int i3, out int i4, out int i5, out int i6, out int i7)
        {
            i1 = _1; i2 = _2; i3 = _3; i4 = _4; i5 = _5; i6 = _6; i7 = _7;
        }

        public bool Equals(Indexes other) =>
            _length == other._length && _1 == other._1 && _2 == other._2 && _3 == other._3 &&
            _4 == other._4 && _5 == other._5 && _6 == other._6 && _7 == other._7;

        public override bool Equals(object? obj) => obj is Indexes other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(_length, _1, _2, _3, _4, _5, _6, _7);

        /// <summary>
        /// "[1.2.3]"; the empty path gives "[]".
        /// </summary>
        public override string ToString()
        {
            var b = new StringBuilder("[");
            for (var k = 0; k < Length; k++)
            {
                if (k > 0) b.Append('.');
                b.Append(this[k]);
            }
            return b.Append(']').ToString();
        }
    }
}

using System;
using System.Collections.Generic;

namespace WelneLio.Randoms
{
    /// <summary>
    /// 乱数生成器の基底。派生クラスは 32bit の乱数を返す NextUInt だけを実装する。
    /// </summary>
    public abstract class RandomBase
    {
        public abstract uint NextUInt();

        /// <summary>
        /// 0 以上 max 未満の乱数。
        /// </summary>
        public int Next(int max) => max <= 0 ? 0 : (int)((ulong)NextUInt() * (ulong)max >> 32);

        /// <summary>
        /// min 以上 max 未満の乱数。
        /// </summary>
        public int Next(int min, int max) => min + Next(max - min);
    }

    /// <summary>
    /// メルセンヌ・ツイスタ (MT19937)。
    /// </summary>
    public class MersenneTwisterRandom : RandomBase
    {
        readonly uint[] _mt = new uint[624];
        int _index;

        public MersenneTwisterRandom(uint seed)
        {
            _mt[0] = seed;
            for (var i = 1; i < 624; i++) _mt[i] = 1812433253u * (_mt[i - 1] ^ (_mt[i - 1] >> 30)) + (uint)i;
            _index = 624;
        }

        public override uint NextUInt()
        {
            if (_index >= 624)
            {
                for (var i = 0; i < 624; i++)
                {
                    var y = (_mt[i] & 0x80000000u) | (_mt[(i + 1) % 624] & 0x7fffffffu);
                    _mt[i] = _mt[(i + 397) % 624] ^ (y >> 1) ^ ((y & 1u) != 0 ? 0x9908b0dfu : 0u);
                }
                _index = 0;
            }
            var x = _mt[_index++];
            x ^= x >> 11;
            x ^= (x << 7) & 0x9d2c5680u;
            x ^= (x << 15) & 0xefc60000u;
            return x ^ (x >> 18);
        }
    }

    /// <summary>
    /// Xorshift (128bit)。時刻から種を作る。
    /// </summary>
    public class XorshiftRandom : RandomBase
    {
        uint _x = 123456789, _y = 362436069, _z = 521288629, _w;

        public XorshiftRandom() => _w = ((uint)Environment.TickCount ^ (uint)Guid.NewGuid().GetHashCode()) | 1;

        public override uint NextUInt()
        {
            var t = _x ^ (_x << 11);
            _x = _y; _y = _z; _z = _w;
            return _w = (_w ^ (_w >> 19)) ^ (t ^ (t >> 8));
        }
    }

    public static class ShuffleExtensions
    {
        /// <summary>
        /// リストをその場でシャッフルする (Fisher-Yates)。
        /// </summary>
        public static void Shuffle<T>(this IList<T> list, RandomBase random)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = random.Next(i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        /// <summary>
        /// 配列をその場でシャッフルし、同じ配列を返す。
        /// </summary>
        public static T[] InplaceShuffle<T>(this T[] array, RandomBase random)
        {
            Shuffle(array, random);
            return array;
        }
    }
}

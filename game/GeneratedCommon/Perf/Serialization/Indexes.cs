/*
 * Indexes<T> tags an untyped Indexes path with the type T it leads to. Append builds a child path
 * only when the caller names the child type U, while Downcast, Upcast and As change the tag and
 * leave the path unchanged. Set reports the path itself to an IChangeNotifyer, and Change reports
 * the path extended by one more index.
 */
using System;
using System.Linq;

namespace GeneratedCommon.Perf.Serialization
{
    public readonly struct Indexes<T>
    {
        public readonly Indexes Index;

        internal Indexes(Indexes index) => Index = index;

        internal void Set(IChangeNotifyer notifyer)
        {
            notifyer.Change(Index);
        }

        internal void Change(int index, IChangeNotifyer notifyer)
        {
            notifyer.Change(Index.Append(index));
        }

        public Indexes<U> Append<U>(int propertyIndex) => new Indexes<U>(Index.Append(propertyIndex));

        public Indexes<U> Append<U>(int propertyIndex, int arrayIndex)
            => new Indexes<U>(Index.Append(propertyIndex, arrayIndex));

        public static implicit operator Indexes(Indexes<T> i) => i.Index;
    }

    public static class IndexesExtensions
    {
        public static Indexes<TDerived> Downcast<TBase, TDerived>(this Indexes<TBase> b)
            where TBase : class where TDerived : TBase =>
            new Indexes<TDerived>(b.Index);

        public static Indexes<TBase> Upcast<TDerived, TBase>(this Indexes<TDerived> b)
            where TDerived : TBase where TBase : class =>
            new Indexes<TBase>(b.Index);

        public static Indexes<TDerived> As<TBase, TDerived>(this Indexes<TBase> b)
            where TBase : struct where TDerived : struct =>
            new Indexes<TDerived>(b.Index);
    }
}

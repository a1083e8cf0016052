/*
 * Provides a base for objects whose parts are addressed by an Indexes path, and which can send or
 * apply changes to those parts. Write emits a count and then, for each changed path, a
 * delta-encoded index followed by the payload the subclass writes for it. Read mirrors this: for
 * each item it lets the subclass read the payload and then raises Change, so listeners see updated
 * data. The generic subclass turns Change into a typed Changed event. HierarchicalObservable
 * filters that event by path and re-runs a selector. Writer and reader must walk the items in the
 * same order from the same starting state.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace GeneratedCommon.Perf.Serialization
{
    public abstract class HierarchicalBindableBase : IChangeNotifyer
    {
        /// <summary>
        /// Routes the interface call to the abstract Change, so external notifiers reach the same
        /// event path as internal ones.
        /// </summary>
        void IChangeNotifyer.Change(Indexes i)
            => Change(i);

        /// <summary>
        /// These overloads build an Indexes from one to four ints, so subclasses can signal a
        /// nested path without constructing it themselves.
        /// </summary>
        protected void Change(Int32 i1)
            => Change(new Indexes(i1));
        protected void Change(Int32 i1, Int32 i2)
            => Change(new Indexes(i1, i2));
        protected void Change(Int32 i1, Int32 i2, Int32 i3)
            => Change(new Indexes(i1, i2, i3));
        protected void Change(Int32 i1, Int32 i2, Int32 i3, Int32 i4)
            => Change(new Indexes(i1, i2, i3, i4));
        public void Change()
            => Change(Indexes.Empty);

        public abstract void Change(Indexes i);

        /// <summary>
        /// The payload WriteImpl writes for an index must be exactly what ReadImpl consumes for
        /// that index, because items are concatenated with no length prefix.
        /// </summary>
        protected abstract void WriteImpl(Indexes i, ref Formatter f);
        protected abstract void ReadImpl(Indexes i, ref Parser p);

        public void Write(IReadOnlyList<Indexes> changedIndices, ref Formatter f)
        {
            var count = changedIndices.Count;
            // The count comes first, so Read knows how many index and payload pairs follow.
            SerializeExetnsions.Write(ref f, ref count, default(Indexes));

            // The delta state starts at the default index in Intra mode, exactly as in Read.
            // Otherwise the first item's mode header and deltas would be decoded against a
            // different base.
            var prevIndex = default(Indexes);
            var indexesDeltaMode = IndexesDeltaMode.Intra;
            foreach (var index in changedIndices)
            {
                WriteItem(index, ref f, ref prevIndex, ref indexesDeltaMode);
            }
        }

        /// <summary>
        /// Writes a single item without delta state: a count of 1, the full index, and the payload.
        /// </summary>
        public void Write(Indexes changedIndex, ref Formatter f)
        {
            f.Write((Int32) 1);

            InternalIndexesExtensions.Write(ref f, ref changedIndex);
            WriteImpl(changedIndex, ref f);
        }
        /// <summary>
        /// Encodes the index relative to prevIndex, writes the payload, and then advances
        /// prevIndex. The caller must carry prevIndex and mode across calls and must have written
        /// the item count first.
        /// </summary>
        public void WriteItem(Indexes changedIndex, ref Formatter f, ref Indexes prevIndex, ref IndexesDeltaMode mode)
        {
            mode = IndexesDeltaExtensions.Write(ref f, changedIndex, prevIndex, mode);
            WriteImpl(changedIndex, ref f);

            prevIndex = changedIndex;
        }

        public void Read(ref Parser p)
        {
            // If the leading count cannot be read as an Int32, nothing further is read or applied.
            if (!p.ReadNumber().TryGet(out Int32 count))
                return;

            var prevIndex = default(Indexes);
            var indexesDeltaMode = IndexesDeltaMode.Intra;
            for (var i = 0; i < count; i++)
            {
                ReadItem(ref p, ref prevIndex, ref indexesDeltaMode);
            }
        }
        /// <summary>
        /// Decodes the next index against the previous one, lets the subclass read its payload, and
        /// then notifies.
        /// </summary>
        void ReadItem(ref Parser p, ref Indexes prevIndex, ref IndexesDeltaMode mode)
        {
            mode = IndexesDeltaExtensions.Read(ref p, out var changedIndex, prevIndex, mode);
            ReadImpl(changedIndex, ref p);

            // Change is raised only after ReadImpl has stored the new data, so handlers and
            // selectors observe the updated values.
            Change(changedIndex);
            prevIndex = changedIndex;
        }
    }

    /// <summary>
    /// The type parameter names the derived type itself, so events and selectors receive it without
    /// casting.
    /// </summary>
    public abstract class HierarchicalBindableBase<TThis> : HierarchicalBindableBase where TThis : HierarchicalBindableBase<TThis>
    {
        public event Action<TThis, Indexes>? Changed;

        /// <summary>
        /// The cast only succeeds when a subclass names itself as TThis; any other type argument
        /// throws InvalidCastException here.
        /// </summary>
        TThis This => (TThis) this;

        /// <summary>
        /// Raises Changed with the path that changed. When there are no subscribers, this does
        /// nothing.
        /// </summary>
        public override void Change(Indexes i)
        {
            Changed?.Invoke(This, i);
        }

        public HierarchicalObservable<TThis, TValue> GetObservable<TValue>(Indexes index, Func<TThis, TValue> selector)
            => new HierarchicalObservable<TThis, TValue>(index, This, selector);

        /// <summary>
        /// Holds the exact delegate that was added, so Dispose removes that handler and no other.
        /// </summary>
        public readonly struct Subscription : IDisposable
        {
            readonly TThis _source;
            readonly Action<TThis, Indexes> _handler;

            internal Subscription(TThis source, Action<TThis, Indexes> handler)
            {
                _source = source;
                _handler = handler;
            }

            public void Dispose()
                => _source.Changed -= _handler;
        }
        /// <summary>
        /// With invokeImmediately set, the handler first runs once with Indexes.Empty before it is
        /// attached, so it can pick up the current state.
        /// </summary>
        public Subscription Subscribe(Action<TThis, Indexes> onChanged, bool invokeImmediately = true)
        {
            if (invokeImmediately)
                onChanged(This, Indexes.Empty);

            Changed += onChanged;

            return new Subscription(This, onChanged);
        }
    }

    /// <summary>
    /// Exposes one value, computed by a selector from the source, and pushes it to subscribers only
    /// when a change path matches the stored index.
    /// </summary>
    public struct HierarchicalObservable<TThis, TValue> : IObservable<TValue> where TThis : HierarchicalBindableBase<TThis>
    {
        readonly Indexes _index;
        readonly TThis? _source;
        readonly Func<TThis, TValue>? _selector;

        public HierarchicalObservable(Indexes index, TThis? source, Func<TThis, TValue> selector)
        {
            _index = index;
            _source = source;
            // The selector is required, and a null one throws at construction instead of on first
            // use.
            _selector = selector ?? throw new ArgumentNullException(nameof(selector));
        }

        public TValue Value => _selector!(_source!);

        public readonly struct Subscription : IDisposable
        {
            readonly TThis _source;
            readonly Action<TThis, Indexes> _handler;

            internal Subscription(TThis source, Action<TThis, Indexes> handler)
            {
                _source = source;
                _handler = handler;
            }

            public void Dispose()
                => _source.Changed -= _handler;
        }
        /// <summary>
        /// The fields are copied into locals because a lambda in a struct instance method cannot
        /// capture this.
        /// </summary>
        public Subscription Subscribe(IObserver<TValue> observer, bool invokeImmediately = true)
        {
            var index = _index;
            var source = _source;
            var selector = _selector;

            if (invokeImmediately)
                observer.OnNext(selector!(source!));

            Action<TThis, Indexes> handler = (sender, i) =>
            {
                // Only change events whose path Match the stored index re-run the selector and
                // notify the observer. Other events are ignored.
                if (index.Match(i))
                {
                    observer.OnNext(selector!(source!));
                }
            };
            source!.Changed += handler;

            return new Subscription(source!, handler);
        }
        public Subscription Subscribe(Action<TValue> onNext, bool invokeImmediately = true)
        {
            var index = _index;
            var source = _source;
            var selector = _selector;

            if (invokeImmediately)
                onNext(selector!(source!));

            Action<TThis, Indexes> handler = (sender, i) =>
            {
                if (index.Match(i))
                {
                    onNext(selector!(source!));
                }
            };
            source!.Changed += handler;

            return new Subscription(source!, handler);
        }
        /// <summary>
        /// The immediate call receives the observable's own index, while later calls receive the
        /// index carried by the change event.
        /// </summary>
        public Subscription Subscribe(Action<TValue, Indexes> onNext, bool invokeImmediately = true)
        {
            var index = _index;
            var source = _source;
            var selector = _selector;

            if (invokeImmediately)
                onNext(selector!(source!), index);

            Action<TThis, Indexes> handler = (sender, i) =>
            {
                if (index.Match(i))
                {
                    onNext(selector!(source!), i);
                }
            };
            source!.Changed += handler;

            return new Subscription(source!, handler);
        }

        /// <summary>
        /// The interface form boxes the Subscription struct and always invokes the observer
        /// immediately.
        /// </summary>
        IDisposable IObservable<TValue>.Subscribe(IObserver<TValue> observer)
            => Subscribe(observer);
    }
}

/*
 * Three ISelector implementations that tell an ObservableBinder how to build a target from a
 * source item and how to order both. SelectorS passes items through unchanged and orders by Id.
 * SelectorST builds targets with a delegate and orders both sides by Id. SelectorSTO orders by a
 * key taken from each side through delegates and a supplied comparer. Comparer sorts source items
 * before they are first bound, while the two Compare overloads drive ObservableBinder.IndexOf's
 * binary search over the already bound list, so that list has to stay sorted by the same key.
 */
using System;
using System.Collections.Generic;
using GeneratedCommon;
using WelneLio.ComponentModel.Inventories.Binders;
using WelneLio.Inventories;

namespace WelneLio.ComponentModel.Inventories.Binders
{
    internal class SelectorS<TSource> : ISelector<TSource, TSource>
        where TSource : IIdentifiable
    {
        /// <summary>
        /// SourceComparer has no fields, so its default value is a complete comparer; it is boxed
        /// each time this property is read.
        /// </summary>
        public IComparer<TSource> Comparer => default(SourceComparer);

        /// <summary>
        /// The sign says whether the new element sorts before (negative) or after (positive) the
        /// existing entry; ObservableBinder.IndexOf uses it to locate or place items.
        /// </summary>
        public int Compare(TSource newElement, TSource existingElement) => newElement.Id.CompareTo(existingElement.Id);
        public int Compare(Identity id, TSource existingElement) => id.CompareTo(existingElement.Id);

        /// <summary>
        /// oldInstance is ignored, so an update replaces the list entry with the incoming source
        /// object itself.
        /// </summary>
        public TSource Select(TSource source, TSource oldInstance = default(TSource)) => source;

        private struct SourceComparer : IComparer<TSource>
        {
            public int Compare(TSource x, TSource y) => x.Id.CompareTo(y.Id);
        }

    }
    
    internal class SelectorST<TSource, TTarget> : ISelector<TSource, TTarget>
        where TSource : IIdentifiable where TTarget : IIdentifiable
    {
        private readonly SelectorFunc<TSource, TTarget> _selector;

        public SelectorST(SelectorFunc<TSource, TTarget> selector)
        {
            _selector = selector;
        }

        public IComparer<TSource> Comparer => default(SourceComparer);
        
        public int Compare(TSource newElement, TTarget existingElement) => newElement.Id.CompareTo(existingElement.Id);
        public int Compare(Identity id, TTarget existingElement) => id.CompareTo(existingElement.Id);

        /// <summary>
        /// On update the binder passes the current target as oldInstance so the delegate may reuse
        /// or modify it; on add it gets default(TTarget).
        /// </summary>
        public TTarget Select(TSource source, TTarget oldInstance = default(TTarget)) => _selector(source, oldInstance);
        
        private struct SourceComparer : IComparer<TSource>
        {
            public int Compare(TSource x, TSource y) => x.Id.CompareTo(y.Id);
        }
    }

    internal class SelectorSTO<TSource, TTarget, TOrder>
        : ISelector<TSource, TTarget>
    {
        private readonly SelectorFunc<TSource, TTarget> _selector;
        private readonly SourceToOrderFunc<TSource, TOrder> _sourceToOrder;
        private readonly TargetToOrderFunc<TTarget, TOrder> _targetToOrder;
        private readonly IComparer<TOrder> _comparer;

        public SelectorSTO(SelectorFunc<TSource, TTarget> selector, SourceToOrderFunc<TSource, TOrder> sourceToOrder, TargetToOrderFunc<TTarget, TOrder> targetToOrder, IComparer<TOrder> comparer)
        {
            _selector = selector;
            _sourceToOrder = sourceToOrder;
            _targetToOrder = targetToOrder;
            _comparer = comparer;

            // The comparer captures the order delegate and comparer, so it is built once here and
            // kept in the read-only property.
            Comparer = new SourceComparer(_sourceToOrder, _comparer);
        }

        public IComparer<TSource> Comparer { get; }

        /// <summary>
        /// Both sides are mapped to TOrder before comparing; for example, with int keys and the
        /// default comparer, a new key of 5 against an existing 3 gives a positive result, so the
        /// new item belongs after that entry.
        /// </summary>
        public int Compare(TSource newElement, TTarget existingElement)
            => _comparer.Compare(_sourceToOrder(newElement), _targetToOrder(existingElement));

        /// <summary>
        /// There is no mapping from Identity to TOrder, so an Identity-based lookup through a
        /// binder using this selector throws here.
        /// </summary>
        public int Compare(Identity id, TTarget existingElement)
            => throw new NotSupportedException();
        

        public TTarget Select(TSource source, TTarget oldInstance = default(TTarget))
            => _selector(source, oldInstance);


        private struct SourceComparer : IComparer<TSource>
        {
            private SourceToOrderFunc<TSource, TOrder> _getOrder;
            private IComparer<TOrder> _comparer;

            internal SourceComparer(SourceToOrderFunc<TSource, TOrder> getOrder, IComparer<TOrder> comparer)
            {
                _getOrder = getOrder;
                _comparer = comparer;
            }
            
            public int Compare(TSource x, TSource y) => _comparer.Compare(_getOrder(x), _getOrder(y));
        }
    }
}

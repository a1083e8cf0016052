using System;
using System.Collections.Generic;
using GeneratedCommon;

namespace WelneLio.ComponentModel.Inventories
{
    internal partial class ObservableBinderWithDispose<TSource, TTarget>
    {
        /// <summary>
        /// Disposes every target in the list, then refills it from sourceItems (empty when null).
        /// </summary>
        public override void Reset(IList<TTarget> collection, IEnumerable<TSource> sourceItems)
        {
            foreach (var target in collection)
                target?.Dispose();
            collection.Clear();
            var targets = Select(sourceItems);
            if (targets != null)
                collection.AddRange(targets);
        }
    }

    internal partial class ObservableBinderWithoutDispose<TSource, TTarget>
    {
        /// <summary>
        /// Refills the list from sourceItems (empty when null).
        /// </summary>
        public override void Reset(IList<TTarget> collection, IEnumerable<TSource> sourceItems)
        {
            collection.Clear();
            var targets = Select(sourceItems);
            if (targets != null)
                collection.AddRange(targets);
        }
    }
}

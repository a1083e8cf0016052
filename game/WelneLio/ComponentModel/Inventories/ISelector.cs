/*
 * Contract for mapping source items onto target items. It compares a new source or an Identity
 * against an existing target, and builds a target, optionally from an old instance. The delegates
 * express the same selection and ordering steps as functions.
 */
using System.Collections.Generic;
using WelneLio.Inventories;

#nullable enable

namespace WelneLio.ComponentModel.Inventories
{
    public interface ISelector<TSource, TTarget>
    {
        IComparer<TSource> Comparer { get; }
        int Compare(TSource newElement, TTarget existingElement);
        int Compare(Identity id, TTarget existingElement);
        TTarget Select(TSource source, TTarget oldInstance = default!);
    }

    public delegate TTarget SelectorFunc<TSource, TTarget>(TSource source, TTarget oldInstance = default!);
    public delegate TOrder SourceToOrderFunc<TSource, TOrder>(TSource source);
    public delegate TOrder TargetToOrderFunc<TTarget, TOrder>(TTarget source);
}

/*
 * Keeps one child view per element in the panel's child collection, creating views through the
 * factory and destroying them as elements leave. Collection change events add or remove individual
 * views, and a reset rebuilds them all. A change to any child's ZIndex re-sorts the sibling order,
 * so higher values sit later under the element root.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using WelneLio.ComponentModel;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    using ViewModels;

    public class PanelView : ElementView<Panel>
    {
        #region Fields

        /// <summary>
        /// Maps each child element to its view and to the subscription watching that element's
        /// ZIndex; an element can appear only once, because adding a duplicate key throws.
        /// </summary>
        private readonly IDictionary<Element, (IElementView view, IDisposable disposable)> _elementViews =
            new Dictionary<Element, (IElementView view, IDisposable disposable)>();

        #endregion

        #region Properties

        public IElementViewFactory ElementViewFactory
        {
            get => _elementViewFactory;
            // Setting the factory rebuilds every child view, so a factory assigned after the
            // element still produces views.
            set
            {
                _elementViewFactory = value;

                InitializeChildren();
            }
        }
        private IElementViewFactory _elementViewFactory;

        #endregion

        #region Methods

        protected override void OnElementChanged(CompositeDisposable disposable)
        {
            base.OnElementChanged(disposable);

            InitializeChildren();

            if (Element?.Children is INotifyCollectionChanged observable)
            {
                disposable.Add(
                    observable.CollectionChangedAsObservable().Subscribe(
                        args =>
                        {
                            switch(args.Action)
                            {
                                case NotifyCollectionChangedAction.Add:
                                // A replace is handled as removing the old items and then adding
                                // the new ones; add and remove events leave one of the two lists
                                // null, which becomes an empty sequence.
                                case NotifyCollectionChangedAction.Replace:
                                case NotifyCollectionChangedAction.Remove:
                                    var watched = args.OldItems?.Cast<Element>() ?? Enumerable.Empty<Element>();
                                    var added = args.NewItems?.Cast<Element>() ?? Enumerable.Empty<Element>();
                                    foreach (var element in watched)
                                    {
                                        RemoveChildElement(element);
                                    }
                                    foreach (var element in added)
                                    {
                                        AddChildElement(element);
                                    }
                                    break;

                                case NotifyCollectionChangedAction.Reset:
                                    // A reset carries no item lists, so all views are rebuilt from
                                    // the current children.
                                    InitializeChildren();
                                    break;
                            }
                        }));
            }
        }

        private void InitializeChildren()
        {
            // Releasing first keeps repeated calls from leaving duplicate views.
            ReleaseChildren();

            if (Element?.Children == null) return;

            foreach (var element in Element.Children.OrderBy(x => x.ZIndex))
            {
                AddChildElement(element);
            }
        }

        private void ReleaseChildren()
        {
            // The keys are copied to a list because RemoveChildElement removes dictionary entries,
            // which would break a live enumeration.
            foreach (var element in _elementViews.Keys.ToList())
            {
                RemoveChildElement(element);
            }
        }

        private void AddChildElement(Element element)
        {
            // Without a factory the element gets no view and no entry.
            if (ElementViewFactory == null) return;

            var elementView = ElementViewFactory.CreateElementView(element, ElementRoot.transform);

            var watch = element.PropertyChangedAsObservable().Subscribe(x =>
            {
                switch (x.PropertyName)
                {
                    case nameof(element.ZIndex): InitializeSibling(); break;
                }
            });

            _elementViews.Add(element, (elementView, watch));

            InitializeSibling();
        }

        private void RemoveChildElement(Element element)
        {
            // The element must already have an entry; the indexer throws otherwise.
            var view = _elementViews[element];
            _elementViews.Remove(element);

            Destroy(view.view.GameObject);

            view.disposable.Dispose();

            InitializeSibling();
        }

        private void InitializeSibling()
        {
            // Sorts views by ascending ZIndex and moves each to the end in turn, so the final
            // sibling order matches the sort. With ZIndex 2, 0 and 1, the views end in order 0, 1,
            // 2, and the last one is drawn on top.
            var items = _elementViews.Select(x => x.Value.view).OrderBy(x => x.Element.ZIndex);
            foreach (var view in items)
            {
                view.GameObject.transform.SetAsLastSibling();
            }
        }

        #endregion
    }
}

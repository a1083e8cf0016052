/*
 * A grid layout group that publishes on LayoutUpdated after each vertical layout pass, once items
 * have their positions.
 */
using System;
using UnityEngine;
using System.Reactive.Subjects;
using UnityEngine.UI;
namespace WelneLio.UI.Controls
{
    public class ValtaTo : GridLayoutGroup
    {
        private Subject<Null> _layoutUpdated;
        public IObservable<Null> LayoutUpdated => _layoutUpdated ?? (_layoutUpdated = new Subject<Null>());
        
        public override void SetLayoutVertical()
        {
            base.SetLayoutVertical();
            // The subject exists only after LayoutUpdated is first read. Until then, passes
            // publish nothing.
            _layoutUpdated?.OnNext(null);
        }
    }
}

/*
 * Turns a button's left-button pointer presses into one stream of press states: true on each press
 * and false on each release.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx.Triggers;

namespace WelneLio.UI.Controls
{
    public static class ButtonExtensions
    {
        /// <summary>
        /// Other mouse buttons are filtered out before mapping, so a right-click emits nothing. The
        /// down and up streams are merged, so values arrive in the order the pointer events fire.
        /// </summary>
        public static IObservable<bool> OnPressAsObservable(this Button button)
            => Observable.Where<PointerEventData>(button.OnPointerDownAsObservable(),
                                                                 x => x.button == PointerEventData.InputButton.Left)
                                     .Select<PointerEventData, bool>(x => true)
                                     .Merge(Observable.Where<PointerEventData>(button.OnPointerUpAsObservable(),
                                                                    x => x.button == PointerEventData.InputButton.Left)
                                                        .Select<PointerEventData, bool>(x => false)
                                     );
    }
}

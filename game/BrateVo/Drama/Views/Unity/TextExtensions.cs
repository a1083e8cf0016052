/*
 * Keeps a UI Text's color in step with a view-model Color through one local setter shared by four
 * channel bindings.
 */
using System;
using BrateVo.Drama.ViewModels;
using UnityEngine.UI;

namespace BrateVo.Drama.Views.Unity
{
    internal static class TextExtensions
    {
        public static IDisposable Bind(this Text text, Color color)
        {
            var disposable = new System.Reactive.Disposables.CompositeDisposable();

            void SetColor()
            {
                text.color = color.ToUnityColor();
            }

            // nameof(color.A) yields "A", the same as nameof(Color.A). Each binding sets the
            // colour once on creation.
            disposable.Add(new Binding(color, nameof(color.A), SetColor));
            disposable.Add(new Binding(color, nameof(color.R), SetColor));
            disposable.Add(new Binding(color, nameof(color.G), SetColor));
            disposable.Add(new Binding(color, nameof(color.B), SetColor));

            return disposable;
        }
    }
}

/*
 * Keeps a Unity Graphic's color equal to a view-model Color, rewriting the whole colour when any
 * of its A, R, G or B channels changes.
 */
using System;
using WelneLio.ComponentModel;
using BrateVo.Drama.ViewModels;
using Rx = System.Reactive.Disposables;
using UnityEngine.UI;

namespace BrateVo.Drama.Views.Unity
{
    internal static class GraphicExtensions
    {
        public static IDisposable Bind(this Graphic graphic, Color color)
        {
            var composite = new Rx.CompositeDisposable();

            // Each Binding applies the colour on creation, so it is written four times at once.
            // Disposing the returned composite stops all four.
            composite.Add(new Binding(color, nameof(Color.A), () => { graphic.color = color.ToUnityColor(); }));
            composite.Add(new Binding(color, nameof(Color.R), () => { graphic.color = color.ToUnityColor(); }));
            composite.Add(new Binding(color, nameof(Color.G), () => { graphic.color = color.ToUnityColor(); }));
            composite.Add(new Binding(color, nameof(Color.B), () => { graphic.color = color.ToUnityColor(); }));

            return composite;
        }
    }
}

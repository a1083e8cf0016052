/*
 * Loads a Texture2D named by a Background's Image through the resource provider and shows it on a
 * RawImage. It loads again whenever Image is replaced.
 */
using System;
using WelneLio.Resource;
using BrateVo.Drama.ViewModels;
using GeneratedCommon.Tasks;
using Rx = System.Reactive.Disposables;
using UnityEngine.UI;

namespace BrateVo.Drama.Views.Unity
{
    internal static class RawImageExtensions
    {
        public static IDisposable Bind(this RawImage image, Background background,
            IResourceProvider resourceProvider)
        {
            var disposable = new Rx.CompositeDisposable();

            // A null provider gives an empty composite and leaves the texture untouched.
            if (resourceProvider != null)
            {
                disposable.Add(new Binding(background, nameof(Background.Image), (Rx.CompositeDisposable d) =>
                {
                    // A null Image clears the texture without loading.
                    if (background.Image == null)
                    {
                        image.texture = null;
                        return;
                    }
                    resourceProvider.LoadAsync<UnityEngine.Texture2D>(background.Image.ToString())
                        .OnSuccess(t =>
                        {
                            // d is disposed when Image changes or the whole binding ends, so a
                            // texture that arrives late for an old Image is dropped.
                            if (!d.IsDisposed)
                            {
                                image.texture = t;
                            }
                        })
                        .FireAndForget();
                }));
            }

            return disposable;
        }
    }
}

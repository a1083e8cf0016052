/*
 * Loads the sprite named by a Background's Image through the resource provider and shows it on a
 * UI Image. It loads again whenever Image is replaced.
 */
using System;
using WelneLio.Resource;
using BrateVo.Drama.ViewModels;
using GeneratedCommon.Tasks;
using Rx = System.Reactive.Disposables;
using UnityEngine.UI;

namespace BrateVo.Drama.Views.Unity
{
    internal static class ImageExtensions
    {
        public static IDisposable Bind(this UnityEngine.UI.Image image, Background background,
            IResourceProvider resourceProvider)
        {
            var disposable = new Rx.CompositeDisposable();

            // Without a provider the returned composite is empty and the sprite is left unchanged.
            if (resourceProvider != null)
            {
                disposable.Add(new Binding(background, nameof(Background.Image), (Rx.CompositeDisposable d) =>
                {
                    // A null Image clears the sprite at once instead of loading.
                    if (background.Image == null)
                    {
                        image.sprite = null;
                        return;
                    }

                    resourceProvider.LoadAsync<UnityEngine.Sprite>(background.Image.ToString())
                        .OnSuccess(t =>
                        {
                            // d is disposed once Image changes again or the whole binding ends, so
                            // a load that finishes late cannot overwrite a newer sprite.
                            if (!d.IsDisposed)
                            {
                                image.sprite = t;
                            }
                        })
                        .FireAndForget();
                }));
            }

            return disposable;
        }
    }
}

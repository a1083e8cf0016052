/*
 * Base view for image elements. It adds a binding for Source, which subclasses handle, and one for
 * Mask, whose sprite is loaded from ResourceProvider and shown through a UI Mask.
 */
using System.Reactive;
using System.Reactive.Disposables;
using WelneLio.Resource;
using BrateVo.Drama.ViewModels;
using GeneratedCommon.Tasks;
using UnityEngine;
using Image = BrateVo.Drama.ViewModels.Image;

namespace BrateVo.Drama.Views.Unity
{
    public abstract class ImageView : ElementView<Image>
    {
        [SerializeField] private UnityEngine.UI.Mask _mask = null;
        [SerializeField] private UnityEngine.UI.Image _maskImage = null;

        public IResourceProvider ResourceProvider { get; set; }

        protected override void OnElementChanged(CompositeDisposable disposable)
        {
            base.OnElementChanged(disposable);

            if (Element == null) return;
            disposable.Add(new Binding(Element, nameof(Image.Source), OnSourceChanged));
            disposable.Add(new Binding(Element, nameof(Image.Mask), OnMaskChanged));
        }

        protected abstract void OnSourceChanged(CompositeDisposable disposable);

        protected virtual void OnMaskChanged(CompositeDisposable disposable)
        {
            // With no element or no mask, masking is turned off at once.
            if (Element?.Mask == null)
            {
                _mask.enabled = false;
                return;
            }

            // Without a provider the mask keeps whatever state it had.
            if (ResourceProvider == null) return;

            ResourceProvider.LoadAsync<UnityEngine.Sprite>(Element.Mask.ToString())
                .OnSuccess(x =>
                {
                    // The result is skipped if Mask changed or the element was replaced during the
                    // load. A null sprite turns the mask off.
                    if (!disposable.IsDisposed)
                    {
                        _maskImage.sprite = x;
                        _mask.enabled = x != null;
                    }
                })
                .FireAndForget();
        }
    }
}

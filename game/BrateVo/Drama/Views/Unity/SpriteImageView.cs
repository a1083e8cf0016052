/*
 * Shows the image source as a sprite loaded through the resource provider, and clears the sprite
 * when there is no source.
 */
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;

namespace BrateVo.Drama.Views.Unity
{
    public class SpriteImageView : ImageView
    {
        #region Serialized fields

        [SerializeField] private Image _image = null;

        #endregion


        protected override void OnSourceChanged(CompositeDisposable disposable)
        {
            if (Element?.Source == null)
            {
                _image.sprite = null;
            }
            else
            {
                var path = Element.Source.ToString();
                var loader = ResourceProvider?.LoadAsync<Sprite>(path);
                if (loader != null)
                {
                    // The sprite is assigned only if this binding is still live, so a slow load
                    // for a replaced source does not end up on screen.
                    loader.OnSuccess(x =>
                    {
                        if (!disposable.IsDisposed)
                        {
                            _image.sprite = x;
                        }
                    })
                    .FireAndForget();
                }
            }
        }
    }
}

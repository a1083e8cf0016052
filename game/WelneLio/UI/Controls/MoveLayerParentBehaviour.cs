/*
 * Stores its Layer RectTransform in its data bag under the inherited Key when it awakes.
 */
namespace WelneLio.UI.Controls
{
    using UnityEngine;

    public class MoveLayerParentBehaviour : SimpleMoveLayerParentBehaviour, IComposite
    {
        [SerializeField]
        public RectTransform Layer;

        private void Awake()
        {
            this.SetDataBagValue(Key, Layer);
        }
    }
}

/*
 * On Start, moves this object under the RectTransform that GetDataBagValue finds for ParentKey,
 * keeping its world position; with no match it stays where it is.
 */
namespace WelneLio.UI.Controls
{
    using UnityEngine;

    public class MoveLayerChildBehaviour : MonoBehaviour, IComposite
    {
        [SerializeField]
        public string ParentKey;

        System.Collections.Generic.Dictionary<string, object> IComposite.DataBag { get; } = new System.Collections.Generic.Dictionary<string, object>();

        IComposite[] IComposite.Parents => transform.GetVisualParent();

        private void Start()
        {
            StartInternal();
        }

        protected virtual void StartInternal()
        {
            var parent = this.GetDataBagValue<RectTransform>(ParentKey);
            if (parent != null)
                transform.SetParent(parent, true);
        }
    }
}

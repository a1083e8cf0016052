/*
 * Reports the Order of the nearest ancestor IOrderableObject, or 0 when there is none, then
 * reparents like its base.
 */
namespace WelneLio.UI.Controls
{
    using UnityEngine;

    public class RelayOrderableObjectBehaviour : MoveLayerChildBehaviour, IOrderableObject
    {
        [SerializeField]
        private bool _initOnEnable = false;

        private IOrderableObject _source;
        private bool _sourceSearched;
        /// <summary>
        /// This is 0 until StartInternal has first run.
        /// </summary>
        float IOrderableObject.Order => _source?.Order ?? 0;

        protected override void StartInternal()
        {
            var parent = transform;
            // The search runs before base.StartInternal reparents, so it sees the original
            // ancestors; _sourceSearched makes later calls skip it.
            for (var p = _sourceSearched ? null : parent.parent; p != null; p = p.parent)
            {
                var oo = p.GetComponent<IOrderableObject>();
                if (oo != null)
                {
                    _source = oo;
                    break;
                }
            }
            _sourceSearched = true;
            base.StartInternal();
        }

        private void OnEnable()
        {
            if (_initOnEnable)
            {
                // Runs again on every enable, which reparents again; the source is found only once.
                StartInternal();
            }
        }
    }
}

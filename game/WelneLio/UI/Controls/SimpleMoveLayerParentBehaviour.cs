/*
 * Provides a configurable Key and an empty data bag as an IComposite node in the visual hierarchy,
 * storing nothing itself.
 */
namespace WelneLio.UI.Controls
{
    using System.Collections.Generic;
    using UnityEngine;

    public class SimpleMoveLayerParentBehaviour : MonoBehaviour, IComposite
    {
        [SerializeField]
        public string Key;

        Dictionary<string, object> IComposite.DataBag { get; } = new Dictionary<string, object>();

        IComposite[] IComposite.Parents => transform.GetVisualParent();
    }
}

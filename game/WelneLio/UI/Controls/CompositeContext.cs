using System.Collections.Generic;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// Holds the DataBag of the composite elements on its GameObject.
    /// </summary>
    public class CompositeContext : MonoBehaviour
    {
        public Dictionary<string, object> DataBag { get; } = new Dictionary<string, object>();
    }
}

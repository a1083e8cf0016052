/*
 * Node exposing a string-keyed data bag and its parent composites.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelneLio.UI.Controls
{
    public interface IComposite
    {
        Dictionary<string, object> DataBag { get; }

        IComposite[] Parents { get; }
    }
}

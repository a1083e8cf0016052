/*
 * Marks the top of the composite hierarchy: its empty Parents list stops every upward DataBag
 * lookup here.
 */
using System;

namespace WelneLio.UI.Controls
{
    public class FrameworkRootElement : AsyncFrameworkElement, IComposite
    {
        IComposite[] IComposite.Parents => Array.Empty<IComposite>();
    }
}

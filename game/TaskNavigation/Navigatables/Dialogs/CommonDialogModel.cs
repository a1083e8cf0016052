/*
 * Concrete model for CommonDialog that adds nothing of its own; each constructor argument goes
 * straight to CommonDialogModelBase.
 */
using System.Collections.Generic;
using WelneLio;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    public class CommonDialogModel : CommonDialogModelBase
    {
        public CommonDialogModel(
            string title,
            string description,
            CommonDialogMode mode,
            IEnumerable<string> buttonLabels,
            TextAlignment alignment) : 
            base(title, description, mode, buttonLabels, alignment)
        {
        }
    }
}

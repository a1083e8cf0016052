/*
 * Describes what a common dialog shows: title, body text and its alignment, an OK-only or
 * OK/Cancel button set, and each button's label by index.
 */
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    /// <summary>
    /// Dialog のボタンセット(種類、OKのみ、or、OKCANCEL)
    /// </summary>
    public enum CommonDialogMode
    {
        Ok,
        OkCancel
    }

    public interface ICommonDialogModelBase
    {
        string Title { get; }

        string Description { get; }

        CommonDialogMode Mode { get; }

        string GetLabel(int index);

        TextAlignment Alignment { get; }
    }
}

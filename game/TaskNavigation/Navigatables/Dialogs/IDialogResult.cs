using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    /// <summary>
    /// Dialog の閉じ方(種類)
    /// </summary>
    public enum DialogCloseMode
    {
        Immediate, Easing
    }

    /// <summary>
    /// Dialogの結果受け取りクラスの定義
    /// </summary>
    public interface IDialogResult<TResult>
    {
        /// <summary>
        /// The value the dialog produced when it closed.
        /// </summary>
        TResult Result { get; }
    }
}

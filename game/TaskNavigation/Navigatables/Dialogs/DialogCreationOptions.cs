/*
 * Describes how a dialog is created: its parent object, whether it is a main modal, the animator
 * pattern id passed as PatternId, whether external close is allowed, and an optional name. The
 * four presets cover main and page modals, with or without external close, and none of them sets a
 * parent.
 */
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    public struct DialogCreationOptions
    {
        // 親GameObject
        public GameObject? Parent { get; }
        // メインか
        public bool IsMainModal { get; }
        // ダイアログアニメの左右イン対応パターンID
        public int AnimationPatternId { get; }

        // 外部からのクローズを許可するか
        public bool CanCloseExternally { get; }

        /// <summary>
        /// Null lets the dialog take its prefab name instead.
        /// </summary>
        public string? DialogName { get; }
        
        public static readonly DialogCreationOptions MainModal = new DialogCreationOptions(null, true);
        public static readonly DialogCreationOptions MainModalWithCanNotClose = new DialogCreationOptions(null, true, false);
        public static readonly DialogCreationOptions PageModal = new DialogCreationOptions(null, false);
        public static readonly DialogCreationOptions PageModalWithCanNotClose = new DialogCreationOptions(null, false, false);

        /// <summary>
        /// By default there is no parent, the dialog is a page modal, external close is allowed,
        /// there is no name, and the pattern id is 0.
        /// </summary>
        public DialogCreationOptions(GameObject parent = null, bool isMainModal = false, bool canCloseExternally = true, string dialogName = null, int patternId = 0)
        {
            IsMainModal = isMainModal;
            Parent = parent;
            CanCloseExternally = canCloseExternally;
            DialogName = dialogName;
            AnimationPatternId = patternId;
        }
    }
}

/*
 * Holds dialog content: title, description, mode, description alignment and optional button
 * labels. All of them are set at construction and only derived classes can change them. GetLabel
 * returns the label at an index, or null when there are no labels or the index is past the end, so
 * callers can use their own defaults.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    public abstract class CommonDialogModelBase : ICommonDialogModelBase
    {
        protected string[]? _buttonLabels;

        public string? Title { get; protected set; }
        public string? Description { get; protected set; }
        public CommonDialogMode Mode { get; protected set; }
        public TextAlignment Alignment { get; protected set; }

        protected CommonDialogModelBase(string? title, string? description
            , CommonDialogMode mode, IEnumerable<string>? buttonLabels
            , TextAlignment alignment)
        {
            Title = title;
            Description = description;
            Mode = mode;
            // ToArray takes a snapshot of the labels, so later changes to the caller's collection
            // do not show. A null sequence stays null.
            _buttonLabels = buttonLabels?.ToArray();
            Alignment = alignment;
        }

        public string? GetLabel(int index)
        {
            if (_buttonLabels is null || (index >= _buttonLabels.Length))
                return null;
            return _buttonLabels[index];
        }
    }
}

/*
 * Fills a dialog's title, description and buttons from a common dialog model and turns button
 * clicks into a boolean result. With no model, or a model in Ok mode, only the close button is
 * shown. Any other mode shows the negative and positive buttons, which close with false and true.
 * With no model, the title and description come from DataContext's type name and ToString.
 * Description alignment is set from the model each time the description's RectTransform dimensions
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace TaskNavigation.Navigatables.Dialogs
{
    public abstract class CommonDialogBase : ResultDialogBase<bool>
    {
        [SerializeField] private Text _titleText = null;
        [SerializeField] private Text _descriptionText = null;
        /// <summary>
        /// Buttons are found by position: element 0 is negative, 1 is positive and 2 is close. The
        /// list needs at least three entries, or the properties below throw.
        /// </summary>
        [SerializeField] private List<WelneLio.UI.Controls.CommonView> _buttons = null;

        private Text TitleText => _titleText;
        protected WelneLio.UI.Controls.CommonView NegativeButton => _buttons[0];
        protected WelneLio.UI.Controls.CommonView PositiveButton => _buttons[1];
        protected WelneLio.UI.Controls.CommonView CloseButton => _buttons[2];

        protected virtual string CloseButtonText => "閉じる";
        protected virtual string NegativeButtonText => "いいえ";
        protected virtual string PositiveButtonText => "はい";

        /// <summary>
        /// Hook for derived dialogs to reformat button labels; by default the text is returned
        /// unchanged.
        /// </summary>
        protected virtual string FormatButtonText(string? text) => text!;

        /// <summary>
        /// Hook for derived dialogs to reformat the title; it receives data.Title, which may be
        /// null.
        /// </summary>
        protected virtual string FormatTitleText(string text) => text!;

        protected void OnDataContextChangedInternal(ICommonDialogModelBase? data)
        {
            // The negative and positive labels use First, so those buttons need a Text child
            // (inactive ones count). The close label uses FirstOrDefault and may be missing, hence
            // the null checks before it is written.
            var negativeLabel = NegativeButton.GetComponentsInChildren<Text>(true).First();
            var positiveLabel = PositiveButton.GetComponentsInChildren<Text>(true).First();
            var closeLabel = CloseButton.GetComponentsInChildren<Text>(true).FirstOrDefault();

            if (data is null)
            {
                CloseButton.gameObject.SetActive(true);
                NegativeButton.gameObject.SetActive(false);
                PositiveButton.gameObject.SetActive(false);
                if (closeLabel != null)
                    closeLabel.text = FormatButtonText(CloseButtonText);
                // The close button uses the parameterless Close, not a boolean result.
                CloseButton.Click.Subscribe(_ => Close());
            }
            else if (data.Mode == CommonDialogMode.Ok)
            {
                CloseButton.gameObject.SetActive(true);
                NegativeButton.gameObject.SetActive(false);
                PositiveButton.gameObject.SetActive(false);
                if (closeLabel != null)
                    closeLabel.text = FormatButtonText(data.GetLabel(0) ?? CloseButtonText);
                CloseButton.Click.Subscribe(_ => Close());
            }
            else
            {
                // Any mode other than Ok uses the two-button layout. For example, labels
                // ["Cancel"] give negative "Cancel" and positive the default text, because
                // GetLabel(1) returns null.
                CloseButton.gameObject.SetActive(false);

                NegativeButton.gameObject.SetActive(true);
                negativeLabel.text = FormatButtonText(data.GetLabel(0) ?? NegativeButtonText);
                NegativeButton.Click.Subscribe(_ => Close(false));

                PositiveButton.gameObject.SetActive(true);
                positiveLabel.text = FormatButtonText(data.GetLabel(1) ?? PositiveButtonText);
                PositiveButton.Click.Subscribe(_ => Close(true));
            }

            if (data is not null)
            {
                // The title Text is optional in the prefab, but the description Text is written
                // without a check.
                if (_titleText != null)
                    _titleText.text = FormatTitleText(data.Title);
                _descriptionText.text = data.Description;
            }
            else if (DataContext is not null)
            {
                // Without a model, the data context's type name becomes the title and its ToString
                // the description.
                if (_titleText != null)
                    _titleText.text = FormatTitleText(DataContext.GetType().Name);
                _descriptionText.text = DataContext.ToString();
            }

            // Alignment is applied in a handler for description dimension changes, not once, so it
            // runs again after each layout change. The subscription goes into
            // DataContextDisposables.
            DataContextDisposables.Add(
                _descriptionText.OnRectTransformDimensionsChangeAsObservable()
                .Subscribe(_ =>
                {
                    if (data is null)
                    {
                        _descriptionText.alignment = TextAnchor.UpperLeft;
                        return;
                    }
                    // Only Left, Center and Right map to upper anchors; other values leave the
                    // current alignment. A null model always gives UpperLeft.
                    switch (data.Alignment)
                    {
                        case TextAlignment.Left:
                            _descriptionText.alignment = TextAnchor.UpperLeft;
                            break;
                        case TextAlignment.Center:
                            _descriptionText.alignment = TextAnchor.UpperCenter;
                            break;
                        case TextAlignment.Right:
                            _descriptionText.alignment = TextAnchor.UpperRight;
                            break;
                    }
                }));
        }
    }
}

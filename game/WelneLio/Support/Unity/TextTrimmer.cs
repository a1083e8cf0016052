/*
 * Each LateUpdate, when the Text's string differs from the last one handled, checks whether its
 * preferred size exceeds the rect in both width and height. If so, it cuts the text to the visible
 * character count, appends "..", and removes characters before the ellipsis until the text fits.
 * The result is cached, so it is not trimmed again.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.Support.Unity
{
    /// <summary>
    /// テキストの省略記号付きのトリミング
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Text))]
    public class TextTrimmer : MonoBehaviour
    {
        [Tooltip("TextのRectTransformが可変の場合、ここで明示的にサイズを指定する。")]
        [SerializeField] Vector2 _rectSize = Vector2.zero;

        string _cachedText;
        RectTransform _transform;

        private Text UIText { get; set; }

        void Start()
        {
            UIText = GetComponent<Text>();
            _transform = GetComponent<RectTransform>();
        }

        void LateUpdate()
        {
            if (_cachedText == UIText.text) return;

            var textGen = UIText.cachedTextGeneratorForLayout;
            if (IsOverflow)
            {
                // Measures a copy with spaces replaced by '.', leaving the displayed text
                // unchanged here.
                textGen.Populate(
                    UIText.text.Replace(' ', '.'),
                    UIText.GetGenerationSettings(UIText.rectTransform.rect.size)
                    );

                AppendEllipsis(textGen.characterCountVisible);
            }

            _cachedText = UIText.text;
        }

        void AppendEllipsis(int count)
        {
            var sb = new StringBuilder();

            if (UIText.text.Length > 0)
                sb.Append(UIText.text.Remove(Math.Max(0, count - 1)));

            sb.Append("..");

            UIText.text = sb.ToString();

            while (IsOverflow && UIText.text.Length > 2) // 省略記号を表示するための空白スペースも考慮
            {
                // Removes the character just before "..", e.g. "abcde.." becomes "abcd..",
                // stopping when only ".." remains.
                sb.Remove(UIText.text.Length - 3, 1);
                UIText.text = sb.ToString();
            }
        }

        bool IsOverflow
        {
            get
            {
                // A zero component of _rectSize falls back to the RectTransform size, clamped at
                // 0.
                var x = _rectSize.x == 0 ? Mathf.Max(0, _transform.rect.size.x) : _rectSize.x;
                var y = _rectSize.y == 0 ? Mathf.Max(0, _transform.rect.size.y) : _rectSize.y;
                return UIText.preferredWidth > x && UIText.preferredHeight > y;
            }
        }
    }
}

// A plain stand-in for the Unity engine (not the engine): the UI layout family. Layout groups place their children
// as Unity's do (simplified: no flexible sizes); the rebuild runs at the end of a frame for what was marked dirty,
// or at once through LayoutRebuilder.ForceRebuildLayoutImmediate.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class LayoutUtility
    {
        static float Get(RectTransform rect, Func<ILayoutElement, float> prop, float fallback)
        {
            if (rect == null) return 0;
            float best = fallback; var priority = int.MinValue;
            foreach (var e in rect.GetComponents<ILayoutElement>())
            {
                if (e is Behaviour b && !b.isActiveAndEnabled) continue;
                var v = prop(e);
                if (v < 0) continue;
                if (e.layoutPriority > priority) { priority = e.layoutPriority; best = v; }
                else if (e.layoutPriority == priority && v > best) best = v;
            }
            return best;
        }
        public static float GetMinWidth(RectTransform rect) => Get(rect, e => e.minWidth, 0);
        public static float GetMinHeight(RectTransform rect) => Get(rect, e => e.minHeight, 0);
        public static float GetPreferredWidth(RectTransform rect) => Math.Max(GetMinWidth(rect), Get(rect, e => e.preferredWidth, 0));
        public static float GetPreferredHeight(RectTransform rect) => Math.Max(GetMinHeight(rect), Get(rect, e => e.preferredHeight, 0));
        public static float GetMinSize(RectTransform rect, int axis) => axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect);
        public static float GetPreferredSize(RectTransform rect, int axis) => axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect);
    }

    public static class LayoutRebuilder
    {
        static readonly List<RectTransform> s_dirty = new List<RectTransform>();
        static bool s_hooked;

        // The layout root is the topmost parent that still has a layout group.
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            var root = rect;
            for (var t = rect.parent as RectTransform; t != null && t.GetComponent<ILayoutGroup>() != null; t = t.parent as RectTransform) root = t;
            if (!s_dirty.Contains(root)) s_dirty.Add(root);
            if (!s_hooked) { s_hooked = true; EngineLoop.BeforeEndOfFrame += RebuildDirty; }
        }

        static void RebuildDirty()
        {
            var list = s_dirty.ToArray();
            s_dirty.Clear();
            foreach (var r in list) if (r != null && r.gameObject.activeInHierarchy) ForceRebuildLayoutImmediate(r);
        }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            Calculate(layoutRoot, 0); Apply(layoutRoot, 0);
            Calculate(layoutRoot, 1); Apply(layoutRoot, 1);
        }
        // Children first for the sizes, parents first for the placement, as Unity does.
        static void Calculate(RectTransform rect, int axis)
        {
            if (!rect.gameObject.activeInHierarchy) return;
            foreach (Transform c in rect) if (c is RectTransform rc) Calculate(rc, axis);
            foreach (var e in rect.GetComponents<ILayoutElement>())
                if (axis == 0) e.CalculateLayoutInputHorizontal(); else e.CalculateLayoutInputVertical();
        }
        static void Apply(RectTransform rect, int axis)
        {
            if (!rect.gameObject.activeInHierarchy) return;
            var controllers = rect.GetComponents<ILayoutController>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).ToArray();
            foreach (var c in controllers) if (axis == 0) c.SetLayoutHorizontal(); else c.SetLayoutVertical();
            foreach (Transform c in rect) if (c is RectTransform rc) Apply(rc, axis);
        }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        float _minWidth = -1, _minHeight = -1, _preferredWidth = -1, _preferredHeight = -1, _flexibleWidth = -1, _flexibleHeight = -1;
        bool _ignoreLayout;
        public virtual bool ignoreLayout { get => _ignoreLayout; set { _ignoreLayout = value; Dirty(); } }
        public virtual float minWidth { get => _minWidth; set { _minWidth = value; Dirty(); } }
        public virtual float minHeight { get => _minHeight; set { _minHeight = value; Dirty(); } }
        public virtual float preferredWidth { get => _preferredWidth; set { _preferredWidth = value; Dirty(); } }
        public virtual float preferredHeight { get => _preferredHeight; set { _preferredHeight = value; Dirty(); } }
        public virtual float flexibleWidth { get => _flexibleWidth; set { _flexibleWidth = value; Dirty(); } }
        public virtual float flexibleHeight { get => _flexibleHeight; set { _flexibleHeight = value; Dirty(); } }
        public virtual int layoutPriority { get; set; } = 1;
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        void Dirty() { if (transform is RectTransform rt) LayoutRebuilder.MarkLayoutForRebuild(rt); }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        protected DrivenRectTransformTracker m_Tracker;
        RectOffset _padding = new RectOffset();
        TextAnchor _childAlignment;
        readonly List<RectTransform> _rectChildren = new List<RectTransform>();
        Vector2 _totalMin, _totalPreferred, _totalFlexible;

        public RectOffset padding { get => _padding; set { _padding = value; SetDirty(); } }
        public TextAnchor childAlignment { get => _childAlignment; set { _childAlignment = value; SetDirty(); } }
        protected RectTransform rectTransform => transform as RectTransform;
        protected List<RectTransform> rectChildren => _rectChildren;

        public virtual void CalculateLayoutInputHorizontal()
        {
            _rectChildren.Clear();
            foreach (Transform t in transform)
            {
                if (!(t is RectTransform rt) || !rt.gameObject.activeInHierarchy) continue;
                if (rt.GetComponents<ILayoutIgnorer>().Any(i => i.ignoreLayout && (!(i is Behaviour b) || b.isActiveAndEnabled))) continue;
                _rectChildren.Add(rt);
            }
        }
        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        public virtual float minWidth => GetTotalMinSize(0);
        public virtual float preferredWidth => GetTotalPreferredSize(0);
        public virtual float flexibleWidth => GetTotalFlexibleSize(0);
        public virtual float minHeight => GetTotalMinSize(1);
        public virtual float preferredHeight => GetTotalPreferredSize(1);
        public virtual float flexibleHeight => GetTotalFlexibleSize(1);
        public virtual int layoutPriority => 0;

        protected float GetTotalMinSize(int axis) => _totalMin[axis];
        protected float GetTotalPreferredSize(int axis) => _totalPreferred[axis];
        protected float GetTotalFlexibleSize(int axis) => _totalFlexible[axis];
        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            _totalMin[axis] = totalMin; _totalPreferred[axis] = totalPreferred; _totalFlexible[axis] = totalFlexible;
        }

        protected float GetAlignmentOnAxis(int axis) => axis == 0 ? ((int)childAlignment % 3) * 0.5f : ((int)childAlignment / 3) * 0.5f;
        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            var required = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            var available = rectTransform.rect.size[axis];
            var surplus = available - required;
            return (axis == 0 ? padding.left : padding.top) + surplus * GetAlignmentOnAxis(axis);
        }

        // Places a child from the top-left corner: pos is measured rightwards (axis 0) or downwards (axis 1).
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos) => SetChildAlongAxisWithScale(rect, axis, pos, 1f);
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size) => SetChildAlongAxisWithScale(rect, axis, pos, size, 1f);
        protected void SetChildAlongAxisWithScale(RectTransform rect, int axis, float pos, float scaleFactor)
        {
            if (rect == null) return;
            rect.anchorMin = Vector2.up; rect.anchorMax = Vector2.up;
            var ap = rect.anchoredPosition;
            ap[axis] = axis == 0 ? pos + rect.sizeDelta[axis] * rect.pivot[axis] * scaleFactor : -pos - rect.sizeDelta[axis] * (1f - rect.pivot[axis]) * scaleFactor;
            rect.anchoredPosition = ap;
        }
        protected void SetChildAlongAxisWithScale(RectTransform rect, int axis, float pos, float size, float scaleFactor)
        {
            if (rect == null) return;
            rect.anchorMin = Vector2.up; rect.anchorMax = Vector2.up;
            var sd = rect.sizeDelta; sd[axis] = size; rect.sizeDelta = sd;
            var ap = rect.anchoredPosition;
            ap[axis] = axis == 0 ? pos + size * rect.pivot[axis] * scaleFactor : -pos - size * (1f - rect.pivot[axis]) * scaleFactor;
            rect.anchoredPosition = ap;
        }

        protected void SetDirty() { if (rectTransform != null && IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }
        protected override void OnEnable() { base.OnEnable(); SetDirty(); }
        protected override void OnDisable() { m_Tracker.Clear(); base.OnDisable(); }
        protected override void OnRectTransformDimensionsChange() { base.OnRectTransformDimensionsChange(); SetDirty(); }
        protected virtual void OnTransformChildrenChanged() => SetDirty();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        float _spacing;
        public float spacing { get => _spacing; set { _spacing = value; SetDirty(); } }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
        public bool reverseArrangement { get; set; }

        float ChildSize(RectTransform c, int axis, bool control) => control ? LayoutUtility.GetPreferredSize(c, axis) : c.sizeDelta[axis];

        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            var combined = padding == null ? 0 : axis == 0 ? padding.horizontal : padding.vertical;
            var control = axis == 0 ? childControlWidth : childControlHeight;
            var alongOtherAxis = isVertical ^ (axis == 1);
            float total = combined, totalMin = combined;
            var first = true;
            foreach (var c in rectChildren)
            {
                var size = ChildSize(c, axis, control);
                var min = control ? LayoutUtility.GetMinSize(c, axis) : size;
                if (alongOtherAxis) { total = Math.Max(size + combined, total); totalMin = Math.Max(min + combined, totalMin); }
                else { total += size + (first ? 0 : spacing); totalMin += min + (first ? 0 : spacing); first = false; }
            }
            SetLayoutInputForAxis(totalMin, total, 0, axis);
        }

        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            var size = rectTransform.rect.size[axis];
            var control = axis == 0 ? childControlWidth : childControlHeight;
            var expand = axis == 0 ? childForceExpandWidth : childForceExpandHeight;
            var alignment = GetAlignmentOnAxis(axis);
            var alongOtherAxis = isVertical ^ (axis == 1);
            var children = reverseArrangement ? Enumerable.Reverse(rectChildren).ToList() : rectChildren;
            if (alongOtherAxis)
            {
                var inner = size - (axis == 0 ? padding.horizontal : padding.vertical);
                foreach (var c in children)
                {
                    var s = control ? (expand ? inner : Math.Min(inner, ChildSize(c, axis, true))) : c.sizeDelta[axis];
                    var start = GetStartOffset(axis, s);
                    if (control) SetChildAlongAxis(c, axis, start, s); else SetChildAlongAxis(c, axis, start);
                }
            }
            else
            {
                float pos = axis == 0 ? padding.left : padding.top;
                var total = GetTotalPreferredSize(axis);
                var extra = 0f;
                if (expand && children.Count > 0 && size > total) extra = (size - total) / children.Count;
                else if (total < size) pos = GetStartOffset(axis, total - (axis == 0 ? padding.horizontal : padding.vertical));
                foreach (var c in children)
                {
                    var s = ChildSize(c, axis, control) + (control ? extra : 0);
                    if (control) SetChildAlongAxis(c, axis, pos, s); else SetChildAlongAxis(c, axis, pos + (expand ? extra * 0.5f : 0));
                    pos += s + (control ? 0 : expand ? extra : 0) + spacing;
                }
            }
        }
    }


    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, true); }
        public override void CalculateLayoutInputVertical() => CalcAlongAxis(1, true);
        public override void SetLayoutHorizontal() => SetChildrenAlongAxis(0, true);
        public override void SetLayoutVertical() => SetChildrenAlongAxis(1, true);
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        protected Corner m_StartCorner;
        protected Axis m_StartAxis;
        protected Vector2 m_CellSize = new Vector2(100, 100);
        protected Vector2 m_Spacing;
        protected Constraint m_Constraint;
        protected int m_ConstraintCount = 2;

        public Corner startCorner { get => m_StartCorner; set { m_StartCorner = value; SetDirty(); } }
        public Axis startAxis { get => m_StartAxis; set { m_StartAxis = value; SetDirty(); } }
        public Vector2 cellSize { get => m_CellSize; set { m_CellSize = value; SetDirty(); } }
        public Vector2 spacing { get => m_Spacing; set { m_Spacing = value; SetDirty(); } }
        public Constraint constraint { get => m_Constraint; set { m_Constraint = value; SetDirty(); } }
        public int constraintCount { get => m_ConstraintCount; set { m_ConstraintCount = Math.Max(1, value); SetDirty(); } }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            var cols = m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount
                : m_Constraint == Constraint.FixedRowCount ? Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f)
                : Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count));
            var pref = padding.horizontal + (cellSize.x + spacing.x) * cols - spacing.x;
            SetLayoutInputForAxis(pref, pref, -1, 0);
        }
        public override void CalculateLayoutInputVertical()
        {
            float rows;
            if (m_Constraint == Constraint.FixedColumnCount) rows = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
            else if (m_Constraint == Constraint.FixedRowCount) rows = m_ConstraintCount;
            else
            {
                var width = rectTransform.rect.size.x;
                var cellCountX = Math.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                rows = Mathf.CeilToInt(rectChildren.Count / (float)cellCountX);
            }
            var pref = padding.vertical + (cellSize.y + spacing.y) * rows - spacing.y;
            SetLayoutInputForAxis(pref, pref, -1, 1);
        }
        public override void SetLayoutHorizontal() => SetCellsAlongAxis(0);
        public override void SetLayoutVertical() => SetCellsAlongAxis(1);

        void SetCellsAlongAxis(int axis)
        {
            var count = rectChildren.Count;
            if (axis == 0)
            {
                foreach (var r in rectChildren) { r.anchorMin = Vector2.up; r.anchorMax = Vector2.up; r.sizeDelta = cellSize; }
                return;
            }
            var size = rectTransform.rect.size;
            int cellCountX, cellCountY;
            if (m_Constraint == Constraint.FixedColumnCount) { cellCountX = m_ConstraintCount; cellCountY = count > cellCountX ? count / cellCountX + (count % cellCountX > 0 ? 1 : 0) : 1; }
            else if (m_Constraint == Constraint.FixedRowCount) { cellCountY = m_ConstraintCount; cellCountX = count > cellCountY ? count / cellCountY + (count % cellCountY > 0 ? 1 : 0) : 1; }
            else
            {
                cellCountX = Math.Max(1, Mathf.FloorToInt((size.x - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                cellCountY = Math.Max(1, Mathf.FloorToInt((size.y - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
            }
            var cornerX = (int)startCorner % 2;
            var cornerY = (int)startCorner / 2;
            int perMain, actualX, actualY;
            if (startAxis == Axis.Horizontal) { perMain = cellCountX; actualX = Mathf.Clamp(cellCountX, 1, Math.Max(1, count)); actualY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(count / (float)perMain)); }
            else { perMain = cellCountY; actualY = Mathf.Clamp(cellCountY, 1, Math.Max(1, count)); actualX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(count / (float)perMain)); }
            var required = new Vector2(actualX * cellSize.x + (actualX - 1) * spacing.x, actualY * cellSize.y + (actualY - 1) * spacing.y);
            var start = new Vector2(GetStartOffset(0, required.x), GetStartOffset(1, required.y));
            for (var i = 0; i < count; i++)
            {
                int px, py;
                if (startAxis == Axis.Horizontal) { px = i % perMain; py = i / perMain; } else { px = i / perMain; py = i % perMain; }
                if (cornerX == 1) px = actualX - 1 - px;
                if (cornerY == 1) py = actualY - 1 - py;
                SetChildAlongAxis(rectChildren[i], 0, start.x + (cellSize[0] + spacing[0]) * px, cellSize[0]);
                SetChildAlongAxis(rectChildren[i], 1, start.y + (cellSize[1] + spacing[1]) * py, cellSize[1]);
            }
        }
    }
}

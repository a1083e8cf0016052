// A plain stand-in for the Unity engine (not the engine): Transform and RectTransform (a tree with local TRS;
// a RectTransform keeps its anchors, pivot and size and computes its rect; layout groups are in Layout.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public virtual Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            for (var t = p; t != null; t = t._parent)
                if (t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            var go = gameObject;
            var oldParent = _parent;
            var before = go.activeInHierarchy;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            var after = go.activeInHierarchy;
            if (before != after) EngineLoop.HierarchyActiveChanged(go, after);
            EngineLoop.SendToBehaviours(go, "OnTransformParentChanged");
            if (oldParent != null) EngineLoop.SendToBehaviours(oldParent.gameObject, "OnTransformChildrenChanged");
            if (p != null) EngineLoop.SendToBehaviours(p.gameObject, "OnTransformChildrenChanged");
        }
        internal void SetParentRaw(Transform p)
        {
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (p == null && gameObject != null && !gameObject._scene.IsValid()) gameObject._scene = SceneManagement.SceneManager.ActiveSceneForNewObjects;
        }

        public int GetSiblingIndex() => _parent == null ? EngineLoop.RootIndex(this) : _parent._children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            var list = _parent._children;
            list.Remove(this);
            index = Math.Clamp(index, 0, list.Count);
            list.Insert(index, this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // Find by name or by a path "a/b/c" among the descendants.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t._children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal IEnumerable<GameObject> DepthFirst()
        {
            yield return gameObject;
            foreach (var c in _children.ToArray())
                foreach (var g in c.DepthFirst()) yield return g;
        }

        internal virtual void CopyFrom(Transform src)
        {
            _localPosition = src._localPosition; _localRotation = src._localRotation; _localScale = src._localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 _anchoredPosition, _sizeDelta = new Vector2(100, 100), _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => _anchorMin; set { _anchorMin = value; Changed(); } }
        public Vector2 anchorMax { get => _anchorMax; set { _anchorMax = value; Changed(); } }
        public Vector2 sizeDelta { get => _sizeDelta; set { _sizeDelta = value; Changed(); } }
        public Vector2 pivot { get => _pivot; set { _pivot = value; Changed(); } }
        public Vector2 anchoredPosition { get => _anchoredPosition; set => _anchoredPosition = value; }

        // localPosition follows anchoredPosition: the anchor reference point inside the parent rect plus the offset.
        public override Vector3 localPosition
        {
            get
            {
                var a = AnchorReference();
                return new Vector3(a.x + _anchoredPosition.x, a.y + _anchoredPosition.y, base.localPosition.z);
            }
            set
            {
                var a = AnchorReference();
                _anchoredPosition = new Vector2(value.x - a.x, value.y - a.y);
                base.localPosition = new Vector3(0, 0, value.z);
            }
        }
        Vector2 AnchorReference()
        {
            if (!(_parent is RectTransform p)) return Vector2.zero;
            var pr = p.rect;
            var mid = new Vector2(Mathf.Lerp(_anchorMin.x, _anchorMax.x, _pivot.x), Mathf.Lerp(_anchorMin.y, _anchorMax.y, _pivot.y));
            return new Vector2(pr.x + pr.width * mid.x, pr.y + pr.height * mid.y);
        }

        public Rect rect
        {
            get
            {
                var size = _sizeDelta;
                if (_parent is RectTransform p)
                {
                    var ps = p.rect.size;
                    size += new Vector2(ps.x * (_anchorMax.x - _anchorMin.x), ps.y * (_anchorMax.y - _anchorMin.y));
                }
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        // Sends OnRectTransformDimensionsChange to this object and to the children (whose rects may stretch with it).
        void Changed()
        {
            if (gameObject == null) return;
            Notify(this);
            static void Notify(Transform t)
            {
                EngineLoop.SendToBehaviours(t.gameObject, "OnRectTransformDimensionsChange");
                foreach (var c in t._children.ToArray()) Notify(c);
            }
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                _anchorMin = r._anchorMin; _anchorMax = r._anchorMax; _anchoredPosition = r._anchoredPosition;
                _sizeDelta = r._sizeDelta; _pivot = r._pivot;
            }
        }
    }
}

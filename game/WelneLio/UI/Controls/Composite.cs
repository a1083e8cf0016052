/*
 * Stores values in a string-keyed DataBag on each IComposite and reads them back, searching the
 * parent chain when the current component lacks the key, so descendants see values set on
 * ancestors. When no key is given, the key is the short name of the type argument. Each set
 * returns a disposable registration that removes the key again. GetVisualParent supplies the
 * parent lists by walking the Unity transform hierarchy up to the first ancestor carrying
 * IComposite components, and otherwise falls back to the FrameworkRootElement's components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace WelneLio.UI.Controls {
    public static class CompositeExtensions {
        static Dictionary<Type, string> _nameCache = new Dictionary<Type, string>();

        /// <summary>
        /// Dispose removes whatever is stored under the key at that moment. If a later
        /// SetDataBagValue with the same key replaced the value, disposing the earlier registration
        /// removes the newer value too.
        /// </summary>
        public struct DataBagRegistration : IDisposable {
            IComposite _composite;
            string _key;
            internal DataBagRegistration(IComposite composite, string key) {
                _composite = composite;
                _key = key;
            }
            public void Dispose() {
                _composite.DataBag.Remove(_key);
            }
        }

        /// <summary>
        /// 自分もしくは祖先でデータを探し、
        /// Typeの名前をDataBagのキーとして検索する
        /// </summary>
        public static T GetDataBagValue<T>(this IComposite x) {
            // Only Type.Name is used, without the namespace, so two types that share a short name
            // in different namespaces read and write the same key.
            var t = typeof(T);
            if(!_nameCache.TryGetValue(t, out var n)) {
                n = t.Name;
                _nameCache.Add(t, n); // サブスレッドで呼ばないよう注意すること
            }
            return GetDataBagValue<T>(x, n);
        }
        /// <summary>
        /// 指定したキーとして自分もしくは祖先でデータを検索する
        /// </summary>
        public static T GetDataBagValue<T>(this IComposite x, string key) {
            object v;
            // A hit on this component returns at once, even when the stored value is null, so
            // ancestors are not consulted. The cast fails if the stored object is not a T.
            if(x.DataBag.TryGetValue(key, out v)) {
                return (T) v;
            }
            // Parents are searched depth-first in array order. A result equal to default(T) (null,
            // 0, false) counts as not found, so a stored default value on one parent lets the
            // search continue to the next.
            foreach(var p in x.Parents) {
                var r = GetDataBagValue<T>(p, key);
                if(!object.Equals(r, default(T)))
                    return r;
            }
            return default(T);
        }

        /// <summary>
        /// 指定データをTypeの名前をキーとして登録する。同種のデータが祖先の中にいる場合は上書きする。
        /// </summary>
        public static DataBagRegistration SetDataBagValue<T>(this IComposite x, T val) {
            return SetDataBagValue(x, typeof(T).Name, val);
        }

        /// <summary>
        /// 指定データを指定キーとして登録する。同種のデータが祖先の中にいる場合は上書きする。
        /// </summary>
        public static DataBagRegistration SetDataBagValue<T>(this IComposite x, string key, T val) {
            // The indexer overwrites only this component's entry. An ancestor's entry with the
            // same key stays in place but is shadowed for lookups that start here or below.
            x.DataBag[key] = val;
            return new DataBagRegistration(x, key);
        }
    }
    internal static class ICompositeTransformExtensions {
        // 最初にヒットしたものを採用する
        public static IComposite[] GetVisualParent(this Transform t) {
            // Unityの階層を遡り、コンポーネントが付いているものを見つけ返す。
            for(var p = t.parent; p != null; p = p.parent) {
                // The first ancestor with any IComposite wins, and all of its IComposite
                // components are returned, so a caller may get several parents.
                var r = p.GetComponents<IComposite>();
                if(r.Any()) return r;
            }
            // どこにもいない場合は画面全体に適用されているものを返す。
            var c = UnityEngine.Object.FindObjectOfType<FrameworkRootElement>();
            // Only reached when no transform ancestor has an IComposite, which includes an object
            // with no parent at all.
            if(c != null) {
                var result = c.GetComponents<IComposite>();
                if(result.Any()) return result;
            }
            // An empty array ends the upward DataBag search.
            return Array.Empty<IComposite>();
        }
    }
}

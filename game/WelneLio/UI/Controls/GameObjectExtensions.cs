/*
 * Sets DataContext to null on every BindingTarget on the object and its descendants; passing true
 * includes inactive ones.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// 自身を含む以下のオブジェクトをすべて再帰検索し、バインドを削除する。
        /// </summary>
        /// <param name="obj"></param>
        public static void ClearDataContextRecursive(this GameObject obj)
        {
            foreach (var childDataView in obj.GetComponentsInChildren<BindingTarget>(true))
            {
                childDataView.DataContext = null;
            }
        }
    }
}

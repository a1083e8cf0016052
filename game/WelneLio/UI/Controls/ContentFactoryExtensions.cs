/*
 * Builds a map from a data-context type's short name to the prefab whose IDataContextType
 * component declares that type, for choosing a view by data type. A null prefab list yields a null
 * map. A null entry or a prefab without IDataContextType throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public static class ContentFactoryExtensions
    {
        /// <summary>
        /// 有効なデータからプレハブテーブルを生成する。
        /// nullエントリーを検出した場合も実行時例外にする。
        /// </summary>
        public static Dictionary<string, GameObject> CreatePrefabTables(this IContentFactory contentFactory)
        {
            // The ?. together with == true skips this check when ContentPrefabs is null.
            if (contentFactory.ContentPrefabs?.Any(x => x == null) == true)
            {
                throw new InvalidOperationException("All Contents in ContentPrefabs must not be null");
            }

            // ToDictionary throws ArgumentException if two prefabs declare types with the same
            // short name.
            return contentFactory.ContentPrefabs?.ToDictionary(
                x =>
                {
                    // キーを取得する
                    var dataContextType = x.GetComponent<IDataContextType>();
                    if (dataContextType == null) throw new InvalidOperationException($"Missing IDataContextType in {x.name}");
                    return dataContextType.DataContextType.Name;
                });
        }
    }
}

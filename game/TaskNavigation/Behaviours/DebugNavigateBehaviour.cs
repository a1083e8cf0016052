/*
 * Lets a page scene that was opened directly hand over to the main scene. The behaviour marks
 * itself to survive scene loads and destroys the page's root. It then loads the main scene through
 * MainSceneBase.NavigateToMainIterator and starts the group navigator at the item registered for
 * the given view-model type and state. Finally it removes itself.
 */
using System;
using WelneLio;
using TaskNavigation.GroupNavigation;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// デバッグ用にMainSceneに遷移してページをナビゲートするクラスです
    /// </summary>
    public class DebugNavigateBehaviour : MonoBehaviour
    {
        /// <summary>
        /// ナビゲーションを開始します
        /// </summary>
        /// <param name="root"></param>
        /// <param name="pageStateId"></param>
        /// <param name="viewModelType"></param>
        public void StartNavigate(GameObject root, Type viewModelType, int? pageStateId)
        {
            StartCoroutine(NavigateIterator(root, viewModelType, pageStateId));
        }

        /// <summary>
        /// ナビゲーション用処理です
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        private System.Collections.IEnumerator NavigateIterator(GameObject root, Type viewModelType, int? pageStateId)
        {
            // NavigateToMainIterator loads scene 0 in single mode, which would otherwise destroy
            // this object and stop the coroutine.
            DontDestroyOnLoad(gameObject);

            // Read before the root is destroyed, then passed on as the debug scene name.
            var sceneName = SceneManager.GetActiveScene().name;
            DestroyImmediate(root);

            MainSceneBase sm = null;
            yield return MainSceneBase.NavigateToMainIterator(sceneName, x => { sm = x; });

            var navPage = sm.GroupNavigator.FindItem(viewModelType);
            if (navPage == null) throw new InvalidOperationException("ナビゲーターに登録されていないシーンから実行しようとしました");

            sm.GroupNavigator.Start(navPage, pageStateId, sm.CancelOnDestroy);

            Destroy(gameObject);
        }
    }
}

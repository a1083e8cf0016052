/*
 * Declares the contract MainSceneBase uses to get page views: given a callback to run before the
 * current page is dismissed, asynchronously produce a view of the requested type.
 */
using System;
using System.Threading.Tasks;
using GeneratedCommon.ApplicationModel;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Resource;
using WelneLio.UI.Controls;
using WelneLio.Support.Unity;
using TaskNavigation.Navigation;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TaskNavigation.Behaviours
{
    public interface IPageFactory<TView> where TView : PageViewBase
    {
        /// <summary>
        /// ページ画面を生成します
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="onDestroying">ページ切り替え前処理</param>
        /// <returns></returns>
        Task<T> CreateAsync<T>(Func<Task> onDestroying) where T : TView;
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using TaskNavigation.Navigation;
using TaskStateMachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using SystemAsync;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	// The game's side, as a test plays it: pages (a GameObject with a PageViewBase, from a prefab
	// under "Pages/" or an additive scene), navigators, and the main scene that registers them.
	public class NavPage : PageViewBase, ICacheablePage, IDisposable
	{
		public static List<string> Log = new List<string>();
		public void Go(TransitionKey key) => NavigateTo(key);
		public void OnCaching() { }
		public void OnCached() => Log.Add("cached " + GetType().Name);
		public void OnRecycled() => Log.Add("recycled " + GetType().Name);
		public void Dispose() => Log.Add("dispose " + GetType().Name);
	}
	public class NavAPage : NavPage { }
	public class NavBPage : NavPage { }
	public class NavCPage : NavPage { }

	// A page opened directly in the editor, with no main scene: it starts the debug navigation.
	public class NavDebugPage : PageViewBase<NavMainScene>
	{
		protected override Type ViewModelType => typeof(int);
		protected override int? PageStateId => 1;
	}

	// State 1 shows A, state 2 shows B; each page says where to go.
	public class NavAbNavigator : GroupModelStateMachinePageNavigatorBase<string>
	{
		readonly int _first;
		public NavAbNavigator(string model, int first = 1) : base(model) => _first = first;
		protected override IEnumerable<int> GetInitialState(IEnumerable<int> stateStack) => stateStack ?? new[] { _first };
		static Transition Await(PageViewBase page) { var t = new Transition(); t.Add(Transition.Item(page.AwaitNavigatedTo)); return t; }
		protected override void Initialize()
		{
			AddState(1, ct => RunAsync<NavAPage>(Await, ct));
			AddState(2, ct => RunAsync<NavBPage>(Await, ct));
			AddState(3, ct => RunAsync<NavCPage>(Await, ct));
		}
	}

	public class NavMainScene : CachedPageMainSceneBase
	{
		public Action<PageGroupNavigator> Init;
		protected override Task InitializeNavigator(PageGroupNavigator navigator) { Init(navigator); return Task.CompletedTask; }
	}

	static class NavHost
	{

		// Prefabs live under an inactive holder, so they never wake, as assets don't.
		public static GameObject Prefab(string path, string name, params Type[] components)
		{
			var holder = GameObject.Find("Prefabs") ?? new GameObject("Prefabs");
			holder.SetActive(false);
			var go = Child(holder.transform, name, components);
			Resources.Register(path, go);
			return go;
		}

		public static GameObject Child(Transform parent, string name, params Type[] components)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			foreach (var c in components) go.AddComponent(c);
			return go;
		}

		// The main scene as Unity would load it; A comes from an additive scene, B from a prefab.
		public static NavMainScene Start(Action<PageGroupNavigator> init)
		{
			NavPage.Log.Clear();
			SceneManager.RegisterScene("NavA", 1, () => new GameObject("Page").AddComponent<NavAPage>());
			SceneManager.RegisterScene("NavC", 2, () => { });
			Prefab("Pages/NavBPage", "NavBPage", typeof(NavBPage));
			var root = new GameObject("Main");
			root.SetActive(false);
			var scene = root.AddComponent<NavMainScene>();
			scene.Init = nav => { nav.PageNavigatorCreated.Subscribe(LogEvents); init(nav); };
			Ui.Set(scene, "_isPreferPrefab", true);
			Ui.Set(scene, "_pagePanel", new GameObject("Pages").transform);
			Ui.Set(scene, "_pageCachePanel", new GameObject("Cache").transform);
			root.SetActive(true);
			return scene;
		}

		static void LogEvents(IPageNavigatorBase n)
		{
			void On(IAsyncEvent<NavigationEventArgs> e, string name) => e.Subscribe((s, a) =>
			{
				NavPage.Log.Add(name + " " + a.Page?.GetType().Name + (a.NewGroupKey != null ? " -> " + a.NewGroupKey : ""));
				return Task.CompletedTask;
			});
			On(n.Destroying, "destroying"); On(n.NavigatedFrom, "from"); On(n.DataContextChanged, "data"); On(n.Loaded, "loaded");
			On(n.Disposing, "disposing"); On(n.NavigatingTo, "to");
		}

	}

	[Collection("Application")]
	public class NavPageTests
	{
		[Fact]
		public void GroupMovesAToBBackAndClosesWithEventsInOrder()
		{
			using var _ = new UnityScope();
			var scene = NavHost.Start(nav =>
			{
				nav.Add("main", typeof(string), () => new NavAbNavigator("model"));
			});
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));
			var a = Object.FindObjectOfType<NavAPage>();
			Assert.Equal("model", a.DataContext);
			a.Go(2);
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavBPage"));
			Object.FindObjectOfType<NavBPage>().Go(TransitionKey.PageBack);
			UnityScope.Until(() => NavPage.Log.Count(x => x == "loaded NavAPage") == 2);
			Assert.Same(a, Object.FindObjectOfType<NavAPage>());
			a.Go(StateMachinePageNavigatorBase.Close);
			UnityScope.Until(() => NavPage.Log.Last() == "to NavAPage");
			Assert.Equal(new[] {
				"destroying ", "from NavAPage", "data NavAPage", "loaded NavAPage",
				"disposing NavAPage", "dispose NavAPage", "to NavAPage", "destroying NavAPage", "cached NavAPage", "from NavBPage", "data NavBPage", "loaded NavBPage",
				"disposing NavBPage", "dispose NavBPage", "to NavBPage", "destroying NavBPage", "cached NavBPage", "recycled NavAPage", "from NavAPage", "data NavAPage", "loaded NavAPage",
				"disposing NavAPage", "dispose NavAPage", "to NavAPage" }, NavPage.Log);
			Assert.Equal("main", scene.GroupNavigator.CurrentGroupKey);
		}
	
		[Fact]
		public void AGroupTransitionSwitchesToTheGroupItNames()
		{
			using var _ = new UnityScope();
			var created = new List<string>();
			PageNavigatorBase main = null;
			var mainEvents = 0;
			var scene = NavHost.Start(nav =>
			{
				nav.PageNavigatorCreated.Subscribe(n => created.Add(nav.CurrentGroupKey));
				nav.PageNavigatorCreated.Subscribe(n =>
				{
					if (main != null) return;
					main = (PageNavigatorBase)n;
					n.Destroying.Subscribe((_, _) => { mainEvents++; return Task.CompletedTask; });
					n.DataContextChanged.Subscribe((_, _) => { mainEvents++; return Task.CompletedTask; });
				});
				nav.Add("main", typeof(string), () => new NavAbNavigator("model"));
				nav.Add("shop", typeof(int), () => new NavAbNavigator("shop model", 2));
			});
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));
			Object.FindObjectOfType<NavAPage>().Go(TransitionKey.ToGroup("shop"));
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavBPage"));
			Assert.Equal(new[] { "main", "shop" }, created);
			Assert.Contains("disposing NavAPage -> shop", NavPage.Log);
			Assert.Equal("shop model", Object.FindObjectOfType<NavBPage>().DataContext);
			Assert.Same(scene.GroupNavigator.FindItem(typeof(int)), scene.GroupNavigator.FindItem(typeof(int)));
			Assert.Equal("shop", scene.GroupNavigator.CurrentGroupKey);

			// The ended navigator let go of all its handlers: a navigation through it reaches none.
			Assert.Equal(2, mainEvents);
			UnityScope.Result(main.NavigateAsync<NavAPage>("late", CancellationToken.None));
			Assert.Equal(2, mainEvents);
		}

		[Fact]
		public void APageThatFailsToLoadReportsNavigationErrorArg()
		{
			using var _ = new UnityScope();
			var errors = new List<NavigationErrorArg>();
			NavHost.Start(nav =>
			{
				nav.Error.Subscribe(errors.Add);
				nav.Add("main", typeof(string), () => new NavAbNavigator("model"));
			});
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));
			Object.FindObjectOfType<NavAPage>().Go(3);
			UnityScope.Until(() => errors.Count > 0);
			var e = Assert.IsType<NavigationUnrecoverableException>(errors.Single().Exception);
			Assert.StartsWith("NavC not found", e.Message);
			Assert.Contains("  Pages", e.Message);
			Assert.Equal("main", errors[0].GroupKey);
			Assert.Equal(new[] { 1, 3 }, errors[0].StateStack);
			Assert.Contains("dispose NavAPage", NavPage.Log);
		}

		[Fact]
		public void DestroyingTheMainSceneCancelsTheNavigationWithoutAnError()
		{
			using var _ = new UnityScope();
			var errors = new List<NavigationErrorArg>();
			var scene = NavHost.Start(nav =>
			{
				nav.Error.Subscribe(errors.Add);
				nav.Add("main", typeof(string), () => new NavAbNavigator("model"));
			});
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));
			Object.Destroy(scene.gameObject);
			UnityScope.Until(() => NavPage.Log.Contains("dispose NavAPage"));
			EngineLoop.RunFrames(5);
			Assert.Empty(errors);
		}
	
		[Fact]
		public void APageOpenedDirectlyLoadsTheMainSceneAndStartsFromItsState()
		{
			using var _ = new UnityScope();
			var created = new List<string>();
			NavPage.Log.Clear();
			SceneManager.RegisterScene("NavMain", 0, () => NavHost.Start(nav =>
			{
				nav.PageNavigatorCreated.Subscribe(n => created.Add(nav.CurrentGroupKey));
				nav.Add("main", typeof(string), () => new NavAbNavigator("model"));
				nav.Add("shop", typeof(int), () => new NavAbNavigator("shop model", 2));
			}));
			try
			{
				var opened = new GameObject("Opened");
				opened.AddComponent<NavDebugPage>();
				UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));
				Assert.False(opened);
				Assert.Equal(new[] { "shop" }, created);
				Assert.Equal("shop model", Object.FindObjectOfType<NavAPage>().DataContext);
				// A later load of the main scene starts its navigator as usual.
				created.Clear();
				SceneManager.LoadScene(0);
				UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));
				Assert.Equal(new[] { "main" }, created);
			}
			finally
			{
				typeof(MainSceneBase).GetProperty("DebugSceneName", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			}
		}
	}
}

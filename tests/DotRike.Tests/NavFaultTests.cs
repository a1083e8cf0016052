using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables;
using TaskNavigation.Navigatables.Dialogs;
using TaskNavigation.Navigation;
using UnityEngine;
using WelneLio.Resource.Unity;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	// A page with neither a prefab under "Pages/" nor a scene.
	public class NavDPage : NavPage { }

	// Part 014: pages, navigation and dialogs as a new user builds them on the stand-in.
	[Collection("Application")]
	public class NavFaultTests
	{
		[Fact]
		public void TheFirstPageFromAPrefabIsShownAndAPageWithNeitherPrefabNorSceneIsNotFound()
		{
			using var _ = new UnityScope();
			NavPage.Log.Clear();
			NavHost.Prefab("Pages/NavBPage", "NavBPage", typeof(NavBPage));
			var pages = new GameObject("Pages").transform;
			var factory = new CachedPageFactory<PageViewBase>(new GameObject("Cache").transform, pages, null, new UnityResourcesResourceProvider { RootPath = "Pages/" });

			var b = UnityScope.Result(factory.CreateAsync<NavBPage>(() => Task.CompletedTask));
			Assert.True(b.gameObject.activeInHierarchy);
			Assert.Same(pages, b.transform.parent);

			var missing = factory.CreateAsync<NavDPage>(() => Task.CompletedTask);
			UnityScope.Until(() => missing.IsCompleted);
			Assert.StartsWith("NavD not found", Assert.IsType<NavigationUnrecoverableException>(missing.Exception.InnerException).Message);
		}

		[Fact]
		public void TheLaterOfTwoNavigationsShowsItsPageAndAFailedOneDisposesThePageOnce()
		{
			using var _ = new UnityScope();
			PageNavigatorBase n = null;
			var errors = 0;
			NavHost.Start(nav =>
			{
				nav.Error.Subscribe(_ => errors++);
				nav.PageNavigatorCreated.Subscribe(x => n = (PageNavigatorBase)x);
				nav.Add("main", typeof(string), () => new NavAbNavigator("model"));
			});
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));

			var first = n.NavigateAsync<NavBPage>("b", CancellationToken.None);
			var second = n.NavigateAsync<NavAPage>("a", CancellationToken.None);
			var a = UnityScope.Result(second);
			Assert.True(first.IsCanceled);
			Assert.Same(a, n.CurrentPage);
			Assert.Equal("a", a.DataContext);

			// The group's own navigation to NavC fails: A was disposed when it was left, and not again when the group ends.
			a.Go(3);
			UnityScope.Until(() => errors > 0);
			Assert.Equal(2, NavPage.Log.Count(x => x == "dispose NavAPage"));
		}

		[Fact]
		public void ADialogManagerWithAProviderShowsTheCommonDialogForAModelWithNoPrefab()
		{
			using var _ = new UnityScope();
			NavDialogTests.CommonDialogPrefab();
			var group = new DialogManager(null, new UnityResourcesResourceProvider { RootPath = "Dialogs/" })
				.Create(new GameObject("Main"), new GameObject("Page"), CancellationToken.None, 0);
			DialogBase d = null;
			group.DialogLoaded.Subscribe(x => d = x.Dialog);
			var shown = group.ShowAsync<bool>(42);
			UnityScope.Until(() => d != null || shown.IsCompleted);
			Assert.IsType<CommonDialog>(d);
		}

		[Fact]
		public void APagesNavigationTokenIsCancelledWhenItsPageMovesOn()
		{
			using var _ = new UnityScope();
			NavHost.Start(nav => nav.Add("main", typeof(string), () => new NavAbNavigator("model")));
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));
			var a = Object.FindObjectOfType<NavAPage>();
			var token = a.GetNavigationToken();
			Assert.False(token.IsCancellationRequested);

			a.Go(2);
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavBPage"));
			Assert.True(token.IsCancellationRequested);
			Assert.False(Object.FindObjectOfType<NavBPage>().GetNavigationToken().IsCancellationRequested);
		}
	}
}

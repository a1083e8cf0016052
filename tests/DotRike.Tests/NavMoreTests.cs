using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables;
using TaskNavigation.Navigatables.Dialogs;
using TaskNavigation.Navigation;
using TaskStateMachine;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	public class NavFadeView : NavigatableViewBase
	{
		public bool FadedIn;
		protected override void AwakeInternal() { base.AwakeInternal(); ForegroundFadedIn.Subscribe(_ => FadedIn = true); }
	}

	// State 1 shows A; state 2 runs a function inside B. A common transition races every state.
	public class NavInPageNavigator : GroupModelStateMachinePageNavigatorBase<string>
	{
		public TaskCompletionSource<TransitionKey> Common, InPage;
		public CancellationToken InPageCt;
		public NavInPageNavigator() : base("model") { }
		protected override IEnumerable<int> GetInitialState(IEnumerable<int> stateStack) => stateStack ?? new[] { 1 };
		protected override void Initialize()
		{
			AddState(1, ct => RunAsync<NavAPage>(p => { var t = new Transition(); t.Add(Transition.Item(p.AwaitNavigatedTo)); return t; }, ct));
			AddState(2, ct => RunInPageAsync<NavBPage>(c => { InPageCt = c; return (InPage = new TaskCompletionSource<TransitionKey>()).Task; }, ct));
		}
		protected override Transition GetCommonTransition(object dataContext, StateMachinePageNavigatorBase pageNavigator)
		{
			var t = new Transition();
			t.Add(Transition.Item(_ => (Common = new TaskCompletionSource<TransitionKey>()).Task));
			return t;
		}
	}

	// A dialog of the game's own with a result: the prefab "Dialogs/NavPickDialog" for NavPickDialogModel.
	public class NavPickDialogModel { }
	public class NavPickDialog : ResultDialogBase<int> { public void Pick(int v) => Close(v); }

	[Collection("Application")]
	public class NavMoreTests
	{
		[Fact]
		public void AViewFadesInOnItsDataContextAndAThirdLiveInstanceWarns()
		{
			using var _ = new UnityScope();
			var warnings = new List<string>();
			Action<string, string, LogType> log = (m, s, t) => { if (t == LogType.Warning && m.Contains("NavFadeView")) warnings.Add(m); };
			Debug.Logged += log;
			try
			{
				var v = new GameObject("View", typeof(CanvasGroup)).AddComponent<NavFadeView>();
				Assert.Equal(0f, v.GetComponent<CanvasGroup>().alpha);
				var set = v.SetDataContextAsync("model");
				UnityScope.Until(() => v.FadedIn);
				Assert.True(set.IsCompleted);
				Assert.Equal(1f, v.GetComponent<CanvasGroup>().alpha);

				new GameObject("Second").AddComponent<NavFadeView>();
				Assert.Empty(warnings);
				var third = new GameObject("Third").AddComponent<NavFadeView>();
				Assert.Equal(new[] { "DotRike.Tests.NavFadeViewが同時に3個作られています!" }, warnings);
				// A destroyed instance is no longer counted.
				Object.Destroy(third.gameObject);
				EngineLoop.Frame();
				new GameObject("Fourth").AddComponent<NavFadeView>();
				Assert.Equal(2, warnings.Count(x => x.Contains("3個")));
			}
			finally { Debug.Logged -= log; }
		}

		[Fact]
		public void RunInPageTurnsANullResultIntoPageBackAndACommonTransitionWinsTheRace()
		{
			using var _ = new UnityScope();
			var nav = new NavInPageNavigator();
			NavHost.Start(n => n.Add("main", typeof(string), () => nav));
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavAPage"));
			Object.FindObjectOfType<NavAPage>().Go(2);
			UnityScope.Until(() => NavPage.Log.Contains("loaded NavBPage"));
			Assert.Equal("model", Object.FindObjectOfType<NavBPage>().DataContext);
			Assert.Equal(new[] { 1, 2 }, nav.StateStack);

			// The common transition answers first: the function in the page is cancelled.
			nav.Common.SetResult(TransitionKey.PageBack);
			UnityScope.Until(() => NavPage.Log.Count(x => x == "loaded NavAPage") == 2);
			Assert.True(nav.InPageCt.IsCancellationRequested);

			Object.FindObjectOfType<NavAPage>().Go(2);
			UnityScope.Until(() => NavPage.Log.Count(x => x == "loaded NavBPage") == 2);
			nav.InPage.SetResult(null);
			UnityScope.Until(() => NavPage.Log.Count(x => x == "loaded NavAPage") == 3);
			Assert.Equal(new[] { 1 }, nav.StateStack);
		}

		static void PickPrefab() => NavHost.Prefab("Dialogs/NavPickDialog", "NavPickDialog", typeof(CanvasGroup), typeof(NavPickDialog));

		static (Task<T>, NavPickDialog) Show<T>(DialogGroup group, Func<DialogGroup, Task<T>> show)
		{
			DialogBase d = null;
			using (group.DialogLoaded.Subscribe(x => d = x.Dialog))
			{
				var t = show(group);
				UnityScope.Until(() => d != null);
				return (t, (NavPickDialog)d);
			}
		}

		static DialogGroup Group(DialogManager manager, int order) => manager.Create(new GameObject("Main"), new GameObject("Page"), CancellationToken.None, order);

		[Fact]
		public void BackClosesTheDialogOfTheHigherOrderGroupFirst()
		{
			using var _ = new UnityScope();
			PickPrefab();
			var back = new Subject<Null>();
			var manager = new DialogManager(back);
			var high = Group(manager, 1);
			var low = Group(manager, 0);
			var (top, topDialog) = Show(high, g => g.ShowAsync<int>(new NavPickDialogModel()));
			var (under, underDialog) = Show(low, g => g.ShowAsync<int>(new NavPickDialogModel()));
			Assert.True(manager.IsActive(topDialog));

			back.OnNext(null);
			Assert.Equal(0, UnityScope.Result(top));
			Assert.False(under.IsCompleted);
			Assert.True(manager.IsActive(underDialog));
			EngineLoop.RunFrames(5);
			back.OnNext(null);
			UnityScope.Result(under);
			UnityScope.Until(() => !manager.IsShowing);
		}

		[Fact]
		public void AResultDialogAnswersShowDialogAsyncAndTheDelayedShowAsync()
		{
			using var _ = new UnityScope();
			PickPrefab();
			var group = Group(new DialogManager(null), 0);
			var model = new NavPickDialogModel();
			var calls = new List<string>();
			var (shown, d) = Show(group, g => g.ShowDialogAsync<int>(model, () => calls.Add("changing"), r => calls.Add("closing " + r), CancellationToken.None));
			d.Pick(7);
			Assert.Equal(7, UnityScope.Result(shown));
			Assert.Equal(new[] { "changing", "closing 7" }, calls);

			// This overload returns the result at Closing, after the delay.
			(shown, d) = Show(group, g => g.ShowAsync<int>(new NavPickDialogModel(), CancellationToken.None, 1));
			d.Pick(5);
			Assert.Equal(5, UnityScope.Result(shown));
		}
	}
}

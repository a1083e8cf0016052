using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.ApplicationModel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using Xunit;
using Application = GeneratedCommon.ApplicationModel.Application;
using Cursor = WelneLio.UI.Controls.Cursor;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	// Views of the UI tests: built in code as their prefabs would be.
	class UiItem : CommonView
	{
		public void Tap() => _Click.OnNext(this);
	}

	class TypedView<T> : UiItem, IDataContextType
	{
		public Type DataContextType => typeof(T);
	}

	class DataA { }
	class DataB { }

	static class Ui
	{
		// A Unity scope whose Application reports into the returned list.
		public static UnityScope Scope(out List<Exception> reported)
		{
			var list = reported = new List<Exception>();
			var scope = new UnityScope();
			Application.Current = new Application(null, list.Add);
			return scope;
		}

		public static GameObject Prefab<T>(string name) where T : UnityEngine.Component
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.AddComponent<T>();
			return go;
		}

		// Sets a serialized field, as Unity does when it loads a scene or prefab.
		public static void Set(object target, string field, object value)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new MissingFieldException(field);
		}

		public static T List<T>(GameObject prefab, GameObject go = null) where T : ItemsControl
		{
			var list = (go ?? new GameObject("list", typeof(RectTransform))).AddComponent<T>();
			list.ItemsContainer = list.gameObject;
			list.ReplacePrefabs(prefab);
			return list;
		}

		// The data of the list's active item views, in order.
		public static string Bound(ItemsControl list)
			=> string.Join(",", list.Items.Where(v => v.activeSelf).Select(v => v.GetComponent<BindingTarget>().DataContext).OrderBy(x => x));

		public static GameObject View(ItemsControl list, object item)
			=> list.Items.First(v => v.activeSelf && Equals(v.GetComponent<BindingTarget>().DataContext, item));
	}

	[Collection("Application")]
	public class UiControlsTests
	{
		[Fact]
		public void ListViewMakesOneViewPerItemAndFollowsInsertAndRemove()
		{
			using var _ = Ui.Scope(out var reported);
			var list = Ui.List<ListView>(Ui.Prefab<UiItem>("item"));
			var items = new ObservableCollection<string> { "a", "b" };
			list.DataContext = items;
			UnityScope.Until(() => Ui.Bound(list) == "a,b");

			items.Insert(1, "x");
			items.Remove("a");
			UnityScope.Until(() => Ui.Bound(list) == "b,x");
			Assert.Equal(3, list.Items.Count());
			Assert.Empty(reported);
		}

		[Fact]
		public void ListViewShowsAnItemReplacedByOneWithAnotherId()
		{
			using var _ = Ui.Scope(out var reported);
			var list = Ui.List<ListView>(Ui.Prefab<UiItem>("item"));
			var items = new ObservableCollection<GcInventoryTests.It> { new(1, "a") };
			list.DataContext = items;
			string Shown() => string.Join(",", list.Items.Where(v => v.activeSelf).Select(v => ((GcInventoryTests.It)v.GetComponent<BindingTarget>().DataContext).V));
			UnityScope.Until(() => Shown() == "a");
			items[0] = new(2, "b");
			UnityScope.Until(() => Shown() == "b");
			Assert.Empty(reported);
		}

		[Fact]
		public void SelectorClickChangesTheSelection()
		{
			using var _ = Ui.Scope(out var reported);
			var list = Ui.List<ListView>(Ui.Prefab<UiItem>("item"));
			list.SelectionMode = ItemsSelectionMode.Single;
			list.DataContext = new List<string> { "a", "b" };
			UnityScope.Until(() => Ui.Bound(list) == "a,b");
			var changes = new List<SelectionChangedEventArgs>();
			list.SelectionChanged.Subscribe(e => changes.Add(e.EventArgs));

			Ui.View(list, "b").GetComponent<UiItem>().Tap();
			Ui.View(list, "a").GetComponent<UiItem>().Tap();

			Assert.Equal("a", list.SelectedItem);
			Assert.Equal(new object[] { "b" }, changes[0].AddedItems);
			Assert.Equal(new object[] { "a" }, changes[1].AddedItems);
			Assert.Equal(new object[] { "b" }, changes[1].RemovedItems);
			Assert.Empty(reported);
		}

		[Fact]
		public void VirtualizedGridBuildsOnlyTheRowsInView()
		{
			using var _ = Ui.Scope(out var reported);
			var scroll = new GameObject("scroll", typeof(RectTransform)).AddComponent<ScrollRect>();
			((RectTransform)scroll.transform).sizeDelta = new Vector2(200, 300);
			var container = new GameObject("container", typeof(RectTransform));
			var content = (RectTransform)container.transform;
			content.SetParent(scroll.transform, false);
			content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 1);
			scroll.content = content;
			var grid = container.AddComponent<UniformGridLayoutGroup>();
			grid.cellSize = new Vector2(100, 100);
			grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			grid.constraintCount = 2;
			var list = Ui.List<VirtualizingGridListView>(Ui.Prefab<UiItem>("cell"), container);
			var items = Enumerable.Range(0, 100).Select(i => $"{i:000}").ToList();
			list.DataContext = items;

			// 3 rows in view and a margin of 3 rows on each side: 2 x 9 cells.
			UnityScope.Until(() => Ui.Bound(list) == string.Join(",", items.Take(18)));
			content.anchoredPosition = new Vector2(0, 2500);
			scroll.onValueChanged.Invoke(Vector2.zero);
			// Row 25 at the top: rows 22 to 30.
			UnityScope.Until(() => Ui.Bound(list) == string.Join(",", items.Skip(44).Take(18)));
			Assert.Equal(new Vector2(200, 5000), content.sizeDelta);
			Assert.Empty(reported);
		}

		class VerticalList : VirtualizingVerticalListView
		{
			public bool Updatable => CanUpdate;
		}

		[Fact]
		public void VerticalListPausesWhileOverscrolledAndKeepsOneLayoutElement()
		{
			using var _ = Ui.Scope(out var reported);
			var scroll = new GameObject("scroll", typeof(RectTransform)).AddComponent<ScrollRect>();
			((RectTransform)scroll.transform).sizeDelta = new Vector2(100, 100);
			var go = new GameObject("list", typeof(RectTransform));
			go.transform.SetParent(scroll.transform, false);
			((RectTransform)go.transform).sizeDelta = new Vector2(200, 300);
			scroll.content = (RectTransform)go.transform;
			go.AddComponent<VirtualizingVerticalLayoutGroup>();
			var list = Ui.List<VerticalList>(Ui.Prefab<UiItem>("row"), go);
			list.ItemsContainer = new GameObject("rows", typeof(RectTransform));

			scroll.normalizedPosition = new Vector2(0.5f, 1.3f);
			Assert.False(list.Updatable);
			scroll.normalizedPosition = new Vector2(1.5f, 0.5f);
			Assert.True(list.Updatable);

			Assert.Same(list.LayoutElement, list.LayoutElement);
			Assert.Single(list.ItemsContainer.GetComponents<LayoutElement>());
			Assert.Empty(reported);
		}

		[Fact]
		public void CursorWrapsAtTheEndOfTheShortLastRow()
		{
			var cursor = new Cursor(GridLayoutGroup.Axis.Horizontal,
				new Cursor.RotateControl { RotateTypeX = Cursor.RotateType.Roll, RotateTypeY = Cursor.RotateType.Stop });
			Assert.True(cursor.UpdateLayout(10, 4));
			cursor.SetCursorPosition(new Vector2Int(1, 2));
			var overflows = new List<Cursor.OverflowStatus>();
			cursor.Overflow.Subscribe(overflows.Add);

			Assert.Equal(new Vector2Int(0, 2), cursor.AddCursorX(1));
			Assert.Equal(new Vector2Int(0, 2), cursor.AddCursorY(1));
			Assert.Equal(new[] { Cursor.RotateDirection.Right, Cursor.RotateDirection.Down }, overflows.Select(o => o.Dir));
			Assert.Equal(8, cursor.GetCursorIndex());
		}

		[Fact]
		public void ContentControlSwapsContentWhenTheDataTypeChanges()
		{
			using var _ = Ui.Scope(out var reported);
			var control = new GameObject("content").AddComponent<ContentControl>();
			Ui.Set(control, "_contentContainer", control.gameObject);
			Ui.Set(control, "_contentPrefabs", new[] { Ui.Prefab<TypedView<DataA>>("a"), Ui.Prefab<TypedView<DataB>>("b") });
			var clicks = 0;
			control.Click.Subscribe(_ => clicks++);

			control.DataContext = new DataA();
			UnityScope.Until(() => control.Content?.GetComponent<UiItem>().DataContext is DataA);
			var first = control.Content;
			first.GetComponent<UiItem>().Tap();
			Assert.Equal(1, clicks);

			control.DataContext = new DataB();
			UnityScope.Until(() => control.Content.GetComponent<UiItem>().DataContext is DataB && first == null);
			Assert.NotNull(control.Content.GetComponent<TypedView<DataB>>());
			Assert.Same(control.transform, control.Content.transform.parent);
			Assert.Empty(reported);
		}

		class Source : INotifyPropertyChanged
		{
			public event PropertyChangedEventHandler PropertyChanged;
			public void Raise(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		class RootView : FrameworkRootElement
		{
			public CancellationToken Last;
			public CompositeDisposable ContextDisposables => DataContextDisposables;
			protected override Task OnDataContextChangedAsync(CancellationToken ct) { Last = ct; return Task.CompletedTask; }
		}

		[Fact]
		public void BindingChainFollowsTheDataContextThroughTheLifecycle()
		{
			using var _ = Ui.Scope(out var reported);
			var root = new GameObject("root").AddComponent<RootView>();
			var child = new GameObject("child").AddComponent<FrameworkElement>();
			child.transform.SetParent(root.transform);
			var seen = new List<object>();
			root.DataContextChanged.Subscribe(seen.Add);
			root.DataContextChangedAsync.Subscribe((s, x) => { seen.Add("async"); return Task.CompletedTask; });
			var props = new List<string>();
			root.SourcePropertyChangedEvent.Subscribe(p => props.Add(p.EventArgs.PropertyName));

			var s1 = new Source();
			var set = root.SetDataContextAsync(s1);
			Assert.False(set.IsCompleted); // held until Start
			UnityScope.Wait(set);
			Assert.Equal(new object[] { s1, "async" }, seen);
			s1.Raise("Name");
			Assert.Equal(new[] { "Name" }, props);

			var first = root.Last;
			var disposed = false;
			root.ContextDisposables.Add(Disposable.Create(() => disposed = true));
			UnityScope.Wait(root.SetDataContextAsync(new Source()));
			s1.Raise("Old");
			Assert.True(first.IsCancellationRequested && disposed);
			Assert.Equal(new[] { "Name" }, props);

			((IComposite)root).SetDataBagValue("layer", 7);
			Assert.Equal(7, ((IComposite)child).GetDataBagValue<int>("layer"));

			var destroyed = root.CancelOnDestroy;
			Object.Destroy(root.gameObject);
			EngineLoop.Frame();
			Assert.True(destroyed.IsCancellationRequested && root.Last.IsCancellationRequested);
			Assert.Empty(reported);
		}

		// A page shown without data: its context stays null, its context work runs until the view goes.
		[Fact]
		public void SetDataContextAsyncTakesNullOnAFreshView()
		{
			using var _ = Ui.Scope(out var reported);
			var root = new GameObject("root").AddComponent<RootView>();
			UnityScope.Wait(root.SetDataContextAsync(null));
			Assert.False(root.Last.IsCancellationRequested);
			Object.Destroy(root.gameObject);
			EngineLoop.Frame();
			Assert.True(root.Last.IsCancellationRequested);
			Assert.Empty(reported);
		}

		[Fact]
		public void TangibleViewTellsShortClickFromHold()
		{
			using var _ = Ui.Scope(out var reported);
			var view = new GameObject("button").AddComponent<CommonTangibleView>();
			var events = new List<string>();
			view.ShortClick.Subscribe(_ => events.Add("short"));
			view.Hold.Subscribe(_ => events.Add("hold"));
			view.Click.Subscribe(_ => events.Add("click"));
			var data = new PointerEventData(null) { button = PointerEventData.InputButton.Left };

			ExecuteEvents.Execute(view.gameObject, data, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute(view.gameObject, data, ExecuteEvents.pointerUpHandler);
			UnityScope.Until(() => events.Count == 2);
			ExecuteEvents.Execute(view.gameObject, data, ExecuteEvents.pointerDownHandler);
			UnityScope.Until(() => events.Count == 3);
			ExecuteEvents.Execute(view.gameObject, data, ExecuteEvents.pointerUpHandler);
			UnityScope.Until(() => events.Count == 4);

			Assert.Equal(new[] { "short", "click", "hold", "click" }, events);
			Assert.Empty(reported);
		}

		[Fact]
		public void MoveLayerChildMovesUnderTheLayerItsAncestorPublishes()
		{
			using var _ = Ui.Scope(out var reported);
			var layer = new GameObject("layer", typeof(RectTransform)).transform;
			var parent = new GameObject("parent");
			parent.SetActive(false);
			var publisher = parent.AddComponent<MoveLayerParentBehaviour>();
			publisher.Key = "popup";
			publisher.Layer = (RectTransform)layer;
			var child = new GameObject("child");
			child.transform.SetParent(parent.transform);
			child.AddComponent<MoveLayerChildBehaviour>().ParentKey = "popup";
			parent.SetActive(true);

			EngineLoop.Frame();
			Assert.Same(layer, child.transform.parent);
			Assert.Empty(reported);
		}

		[Fact]
		public void ControlsRejectForeignSelectionsBadPrefabTablesAndFailingObservers()
		{
			using var _ = Ui.Scope(out var reported);
			var list = Ui.List<ListView>(Ui.Prefab<UiItem>("item"));
			list.DataContext = new List<string> { "a" };
			UnityScope.Until(() => Ui.Bound(list) == "a");
			Assert.Throws<ArgumentException>(() => list.SelectedItem = "z");
			list.ReplacePrefabs(null, new GameObject[] { null });
			Assert.Throws<InvalidOperationException>(() => list.CreatePrefabTables());
			list.ReplacePrefabs(null, new[] { new GameObject("untyped") });
			Assert.Throws<InvalidOperationException>(() => list.CreatePrefabTables());

			var target = new GameObject("target").AddComponent<BindingTarget>();
			target.DataContextChanged.Subscribe(_ => throw new FormatException());
			Assert.Throws<FormatException>(() => target.DataContext = 1);
			Assert.IsType<FormatException>(Assert.Single(reported));
		}

		[Fact]
		public void PanelClosedOffTheMainThreadIsDisabledButNotDestroyed()
		{
			using var _ = Ui.Scope(out var reported);
			var panel = new GameObject("panel").AddComponent<CommonPanel>();
			var child = new GameObject("child").AddComponent<CommonView>();
			child.transform.SetParent(panel.transform);
			var closing = new Thread(() => panel.Close());
			closing.Start();
			closing.Join();
			EngineLoop.Frame();
			Assert.True(panel != null);
			Assert.False(panel.IsEnabled || child.IsEnabled);
			Assert.Empty(reported);
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelneLio.Input;
using WelneLio.Support.Unity;
using WelneLio.UI.Controls;
using Xunit;
using Cursor = WelneLio.UI.Controls.Cursor;

namespace DotRike.Tests
{
	[Collection("Application")]
	public class UiMoreTests
	{
		// A scroll view and its content, anchored top-left as a list's content is.
		static ScrollRect Scroll(Vector2 view, Vector2 size, out GameObject content)
		{
			var scroll = new GameObject("scroll", typeof(RectTransform)).AddComponent<ScrollRect>();
			((RectTransform)scroll.transform).sizeDelta = view;
			content = new GameObject("content", typeof(RectTransform));
			var rt = (RectTransform)content.transform;
			rt.SetParent(scroll.transform, false);
			rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0, 1);
			rt.sizeDelta = size;
			scroll.content = rt;
			return scroll;
		}

		static void Send<T>(GameObject go, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
			=> ExecuteEvents.Execute(go, new PointerEventData(null), f);

		[Fact]
		public void RelayOrderableMovesToTheLayerAndKeepsItsAncestorsOrder()
		{
			using var _ = Ui.Scope(out var reported);
			var layer = new GameObject("layer", typeof(RectTransform)).transform;
			var parent = new GameObject("parent");
			parent.SetActive(false);
			var source = parent.AddComponent<Orderable>();
			var publisher = parent.AddComponent<MoveLayerParentBehaviour>();
			publisher.Key = "popup";
			publisher.Layer = (RectTransform)layer;
			var child = new GameObject("child");
			child.transform.SetParent(parent.transform);
			var relay = child.AddComponent<RelayOrderableObjectBehaviour>();
			relay.ParentKey = "popup";
			parent.SetActive(true);

			EngineLoop.Frame();
			source.Value = 4;
			Assert.Same(layer, child.transform.parent);
			Assert.Equal(4, ((IOrderableObject)relay).Order);
			Assert.Empty(reported);
		}

		class Layouted : LayoutSelector { }

		[Fact]
		public void LayoutSelectorMeasuresTheViewportAlongItsOrientation()
		{
			using var _ = Ui.Scope(out var reported);
			Scroll(new Vector2(200, 300), new Vector2(150, 1000), out var content);
			var list = Ui.List<Layouted>(Ui.Prefab<UiItem>("item"), content);
			Assert.Equal(new Vector2(150, 300), list.ViewportSize);
			list.Orientation = Orientation.Horizontal;
			Assert.Equal(new Vector2(200, 300), list.ViewportSize);
		}

		[Fact]
		public void ValreRiaDropsTheDoubledImeKeysAndReportsSubmit()
		{
			using var _ = Ui.Scope(out var reported);
			var events = new GameObject("events").AddComponent<EventSystem>();
			var field = new GameObject("field").AddComponent<ValreRia>();
			var submitted = 0;
			field.Submitted.Subscribe(() => submitted++);
			events.SetSelectedGameObject(field.gameObject);
			void Key(KeyCode code, char c = '\0') => Event.Enqueue(new Event { rawType = EventType.KeyDown, keyCode = code, character = c });

			Event.Enqueue(new Event { rawType = EventType.MouseDown });
			foreach (var c in "abab") Key(KeyCode.None, c);
			EngineLoop.Frame();
			Assert.Equal("ab", field.text);
			Key(KeyCode.Return);
			EngineLoop.Frame();
			Assert.Equal(1, submitted);
			Assert.False(field.isFocused);
			Assert.Empty(reported);
		}

		[Fact]
		public void InputHelpersFallBackOnBadNumbersAndScrollAsyncStopsAtTheRange()
		{
			using var _ = Ui.Scope(out var reported);
			var input = new GameObject("input").AddComponent<InputField>();
			input.InitializeIngeterNumber(3);
			input.lineType = InputField.LineType.MultiLineNewline;
			input.InitializeText("12345");
			Assert.Equal("", input.text);
			UnityScope.Until(() => input.text != "");
			Assert.Equal(123, input.ParseInt());
			input.text = "-5";
			Assert.Equal(7, input.ParseInt(7));
			Assert.Equal("7", input.text);

			var scroll = Scroll(new Vector2(100, 100), new Vector2(100, 1000), out var content);
			UnityScope.Wait(scroll.ScrollAsync(new Vector2(0, 500), 30, range: new Rect(0, 0, 0, 300)));
			Assert.Equal(new Vector2(0, 300), scroll.content.anchoredPosition);
			Assert.Empty(reported);
		}

		static Scrollbar Bar(float size, Scrollbar.Direction direction)
		{
			var bar = new GameObject("bar").AddComponent<Scrollbar>();
			bar.size = size;
			bar.direction = direction;
			bar.handleRect = (RectTransform)Ui.Prefab<Image>("handle").transform;
			return bar;
		}

		[Fact]
		public void ScrollRectBehaviourLocksAFittingAxisAndShowsHandlesWhileDragged()
		{
			using var _ = Ui.Scope(out var reported);
			var scroll = Scroll(new Vector2(100, 100), new Vector2(100, 400), out var content);
			scroll.horizontalScrollbar = Bar(1, Scrollbar.Direction.LeftToRight);
			scroll.verticalScrollbar = Bar(0.25f, Scrollbar.Direction.BottomToTop);
			scroll.verticalNormalizedPosition = 0;
			scroll.gameObject.AddComponent<ScrollRectBehaviour>();
			var handle = scroll.verticalScrollbar.handleRect.GetComponent<Image>();

			EngineLoop.Frame();
			Assert.False(scroll.horizontal);
			Assert.True(scroll.vertical);
			Assert.Equal(1, scroll.verticalNormalizedPosition, 3);
			Assert.Equal(new Color32(178, 145, 105, 0), (Color32)handle.color);
			Send(scroll.gameObject, ExecuteEvents.beginDragHandler);
			EngineLoop.Frame();
			Assert.Equal(1, handle.color.a);
			Send(scroll.gameObject, ExecuteEvents.endDragHandler);
			EngineLoop.Frame();
			Assert.Equal(0, handle.color.a);
			Assert.Empty(reported);
		}

		class Range : IRangeDataSource
		{
			public int Fronted;
			public IList Items { get; } = new List<string> { "a" };
			public int Position => 0;
			public int MaxCount => 1;
			public void MoveFront() => Fronted++;
			public bool IsFrontEnd => false;
			public void MoveBack() { }
			public bool IsBackEnd => false;
			public void ResetFront() { }
			public void ResetBack() { }
		}

		[Fact]
		public void SwipeRefreshFiresOnAFarEnoughPullOnceTheContentSettles()
		{
			using var _ = Ui.Scope(out var reported);
			var scroll = Scroll(new Vector2(100, 600), new Vector2(100, 1000), out var content);
			var drag = scroll.gameObject.AddComponent<DragBehaviour>();
			var swipe = scroll.gameObject.AddComponent<SwipeRefreshRangeControl>();
			Ui.Set(swipe, "_scrollRect", scroll);
			Ui.Set(swipe, "_dragBehaviour", drag);
			var source = new Range();
			var list = Ui.List<ListView>(Ui.Prefab<UiItem>("item"));
			swipe.ItemsSource = source;
			swipe.ItemsPanel = list;
			var events = new List<string>();
			drag.OnBeginDrag.Subscribe(_ => events.Add("begin"));
			drag.OnDrag.Subscribe(_ => events.Add("drag"));
			swipe.Refreshing.Subscribe(() => events.Add("refreshing"));
			swipe.Refreshed.Subscribe(() => events.Add($"refreshed {source.Fronted}"));
			UnityScope.Until(() => list.DataContext == source.Items);

			// 0.1 past the top is 40 of the 400 scrollable: short of the threshold of 50.
			scroll.verticalNormalizedPosition = 1.1f;
			Send(scroll.gameObject, ExecuteEvents.beginDragHandler);
			Send(scroll.gameObject, ExecuteEvents.dragHandler);
			Send(scroll.gameObject, ExecuteEvents.endDragHandler);
			scroll.verticalNormalizedPosition = 1.2f;
			Send(scroll.gameObject, ExecuteEvents.endDragHandler);
			EngineLoop.Frame();
			Assert.Equal(new[] { "begin", "drag", "refreshing" }, events);
			scroll.verticalNormalizedPosition = 1;
			UnityScope.Until(() => events.Count == 4, 100);
			Assert.Equal("refreshed 1", events[3]);
			Assert.Empty(reported);
		}

		class Pager : PagerControl<string>
		{
			public void Next(int n) => MoveNext(n);
			public void Previous(int n) => MovePrevious(n);
		}

		class Pages : IPagingDataSource<string>
		{
			public IEnumerable<string> Items => null;
			public int Page { get; set; } = 1;
			public int Count => 3;
		}

		[Fact]
		public void PagerStaysBetweenTheFirstAndTheLastPage()
		{
			using var _ = Ui.Scope(out var reported);
			var pager = new GameObject("pager").AddComponent<Pager>();
			var pages = new Pages();
			pager.ItemsSource = pages;
			pager.Next(1);
			Assert.Equal(2, pages.Page);
			pager.Next(5);
			Assert.Equal(3, pages.Page);
			pager.Previous(5);
			Assert.Equal(1, pages.Page);
		}

		[Fact]
		public void GridWithCursorCountsAFlexibleRowFromItsLaidOutCellsAndWraps()
		{
			using var _ = Ui.Scope(out var reported);
			new GameObject("events").AddComponent<EventSystem>();
			var go = new GameObject("grid", typeof(RectTransform));
			((RectTransform)go.transform).sizeDelta = new Vector2(35, 100);
			go.AddComponent<ValtaTo>().cellSize = new Vector2(10, 10);
			var grid = Ui.List<GridListViewWithCursor>(Ui.Prefab<UiItem>("cell"), go);
			Ui.Set(grid, "_rotateControl", new Cursor.RotateControl { RotateTypeX = Cursor.RotateType.Roll });
			var changed = new List<int>();
			grid.Cursor.CursorChanged.Subscribe(e => changed.Add(e.Index));

			grid.SetDataContext(Enumerable.Range(0, 7).ToList(), new Vector2Int(1, 0));
			UnityScope.Until(() => changed.Count > 0);
			Assert.Equal(new Vector2Int(3, 3), grid.Cursor.Size);
			Assert.Same(Ui.View(grid, 1), grid.GetSelectedGameObject());
			grid.AddCursorX(-2);
			Assert.Equal(new[] { 1, 2 }, changed);
			Assert.Same(Ui.View(grid, 2), grid.GetSelectedGameObject());
			grid.Layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			grid.Layout.constraintCount = 3;
			var items = new ObservableCollection<int>(Enumerable.Range(0, 8));
			grid.SetDataContext(items, new Vector2Int(1, 2));
			UnityScope.Until(() => grid.GetSelectedGameObject() != null);
			items.RemoveAt(7);
			UnityScope.Until(() => grid.GetSelectedGameObject() == Ui.View(grid, 6));
			Assert.Empty(reported);
		}

		[Fact]
		public void VirtualizedGridWithCursorScrollsTheCursorCellIntoView()
		{
			using var _ = Ui.Scope(out var reported);
			new GameObject("events").AddComponent<EventSystem>();
			var scroll = Scroll(new Vector2(200, 300), Vector2.zero, out var container);
			scroll.viewport = (RectTransform)scroll.transform;
			var layout = container.AddComponent<UniformGridLayoutGroup>();
			layout.cellSize = new Vector2(100, 100);
			layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			layout.constraintCount = 2;
			var grid = Ui.List<VirtualizingGridListViewWithCursor>(Ui.Prefab<UiItem>("cell"), container);
			Ui.Set(grid, "_rotateControl", new Cursor.RotateControl());
			grid.DataContext = Enumerable.Range(0, 100).ToList();
			UnityScope.Until(() => grid.Cursor.Size == new Vector2Int(2, 50));

			grid.SetCursor(61);
			// Row 30 brought to the bottom edge: 3100 - 300 scrolled.
			UnityScope.Until(() => grid.GetSelectedGameObject() != null && scroll.content.anchoredPosition.y > 2799.5f);
			Assert.Same(Ui.View(grid, 61), grid.GetSelectedGameObject());
			Assert.Equal(2800, scroll.content.anchoredPosition.y, 0);
			Assert.Empty(reported);
		}

		[Fact]
		public void VerticalListBuildsOnlyTheRowsInView()
		{
			using var _ = Ui.Scope(out var reported);
			var scroll = Scroll(new Vector2(200, 300), new Vector2(200, 0), out var go);
			go.AddComponent<VirtualizingVerticalLayoutGroup>();
			var row = Ui.Prefab<UiItem>("row");
			row.AddComponent<LayoutElement>().preferredHeight = 100;
			var list = Ui.List<VirtualizingVerticalListView>(row, go);
			var items = Enumerable.Range(0, 100).Select(i => $"{i:00}").ToList();
			list.DataContext = items;
			UnityScope.Until(() => Ui.Bound(list) == "00,01,02,03", 50);
			Assert.Equal(10000, list.LayoutElement.minHeight);
			// Dragged down row by row, as a finger scrolls.
			var drag = new PointerEventData(null) { delta = new Vector2(0, 100) };
			for (var i = 0; i < 10; i++) { ExecuteEvents.Execute(scroll.gameObject, drag, ExecuteEvents.dragHandler); EngineLoop.Frame(); }
			// Rows 10 to 12 in view, the last range's rows kept one step more; the views are recycled.
			Assert.Equal("08,09,10,11,12", Ui.Bound(list));
			Assert.Equal(6, list.Items.Count());
			Assert.Empty(reported);
		}

		[Fact]
		public void RepeatDetectorReportsAPatternRepeatedEnoughTimes()
		{
			var detector = new RepeatDetector();
			detector.SetRepeatDetectionSetting(2, 2);
			var found = new List<Vector2[]>();
			detector.RepeatDetected.Subscribe(found.Add);
			Vector2 a = new Vector2(0, 0), b = new Vector2(1, 0);
			for (var i = 0; i < 8; i++) detector.Add(i % 2 == 0 ? a : b, RepeatDetector.DetectionMode.Press);
			detector.Add(a, RepeatDetector.DetectionMode.Release);
			Assert.Equal(new[] { a, b }, Assert.Single(found));
			Assert.Equal(8, detector.History.Count());

			detector.Clear();
			for (var i = 0; i < 8; i++) detector.Add(a, RepeatDetector.DetectionMode.Press);
			Assert.Single(found);
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelneLio.UI.Cache;
using WelneLio.UI.Controls;
using Xunit;
using static DotRike.Tests.UiCacheTests;

namespace DotRike.Tests
{
	// Part 008: faults seen when the controls were tried as a new user would.
	[Collection("Application")]
	public class UiFaultTests
	{
		static ScrollRect Scroll(float viewHeight, out RectTransform content)
		{
			var scroll = new GameObject("scroll", typeof(RectTransform)).AddComponent<ScrollRect>();
			((RectTransform)scroll.transform).sizeDelta = new Vector2(200, viewHeight);
			content = (RectTransform)new GameObject("content", typeof(RectTransform)).transform;
			content.SetParent(scroll.transform, false);
			content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 1);
			scroll.content = content;
			return scroll;
		}

		static string Rows(int from, int to) => string.Join(",", Enumerable.Range(from, to - from + 1).Select(i => $"r{i:00}"));

		[Fact]
		public void VerticalListFollowsAddAndRemoveAndShowsTheSmallRowsInViewAfterAJump()
		{
			using var _ = Ui.Scope(out var reported);
			var scroll = Scroll(300, out var content);
			content.gameObject.AddComponent<VirtualizingVerticalLayoutGroup>();
			var row = Ui.Prefab<UiItem>("row");
			row.AddComponent<LayoutElement>().preferredHeight = 50; // half the default row size
			var list = Ui.List<VirtualizingVerticalListView>(row, content.gameObject);
			var items = new ObservableCollection<string>(Enumerable.Range(0, 28).Select(i => $"r{i:00}"));
			list.DataContext = items;
			UnityScope.Until(() => Ui.Bound(list) == Rows(0, 5), 50);

			items.Add("r28");
			items.RemoveAt(28);
			UnityScope.Until(() => Ui.Bound(list) == Rows(0, 5), 50);

			// Content estimated at 2500 (22 rows unmeasured at 100): halfway is 1100 down, rows 22 to 27.
			scroll.verticalNormalizedPosition = 0.5f;
			EngineLoop.Frame();
			Assert.Equal(1100, content.anchoredPosition.y);
			Assert.EndsWith(Rows(22, 27), Ui.Bound(list));
			Assert.Empty(reported);
		}

		[Fact]
		public void VerticalListDestroyedWithItsHolderClearsItsViewsWithoutAnError()
		{
			using var _ = Ui.Scope(out var reported);
			var holder = new GameObject("page", typeof(RectTransform));
			var scroll = Scroll(300, out var content);
			scroll.transform.SetParent(holder.transform, false);
			content.gameObject.AddComponent<VirtualizingVerticalLayoutGroup>();
			var list = Ui.List<VirtualizingVerticalListView>(Ui.Prefab<UiItem>("row"), content.gameObject);
			list.DataContext = new ObservableCollection<string>(Enumerable.Range(0, 40).Select(i => $"r{i:00}"));
			UnityScope.Until(() => Ui.Bound(list).StartsWith("r00"), 50);
			scroll.verticalNormalizedPosition = 0.5f;
			EngineLoop.Frame();
			Assert.NotEmpty(list.HeightCache);

			UnityEngine.Object.Destroy(holder);
			EngineLoop.Frame();
			Assert.True(list == null);
			Assert.Empty(list.HeightCache);
			Assert.Empty(reported);
		}

		[Fact]
		public void DisposedCacheDestroysItsPoolAndAMissingPrefabGivesNoContent()
		{
			using var _ = Ui.Scope(out var reported);
			var layer = new GameObject("cache").transform;
			var cache = new AsyncContentCache<PooledView>(1, ct => Task.FromResult(Prefab()), layer);
			var first = Get(cache.GetContentAsync(layer, default));
			var second = Get(cache.GetContentAsync(layer, default));
			cache.ReleaseContent(first);
			UnityScope.Wait(cache.DisposeAsync().AsTask());
			EngineLoop.Frame();
			Assert.True(first == null);
			Assert.True(second != null);

			var map = new ContentCacheMap<string, PooledView>((key, ct) => Task.FromResult(key == "known" ? Prefab() : null), layer);
			Assert.Null(Get(map.GetContentAsync("unknown", layer.gameObject, default)));
			var known = Get(map.GetContentAsync("known", layer, default));
			map.ReleaseContent("known", known);
			UnityScope.Wait(map.DisposeAsync().AsTask());
			EngineLoop.Frame();
			Assert.True(known == null);
			Assert.Empty(reported);
		}

		class Range : IRangeDataSource
		{
			public int Backed;
			public bool AtBack;
			public IList Items { get; } = new List<string> { "a" };
			public int Position => 0;
			public int MaxCount => 1;
			public void MoveFront() { }
			public bool IsFrontEnd => false;
			public void MoveBack() => Backed++;
			public bool IsBackEnd => AtBack;
			public void ResetFront() { }
			public void ResetBack() { }
		}

		[Fact]
		public void SwipeRefreshLoadsTheBackOnAPullPastTheBottomUnlessAtTheBackEnd()
		{
			using var _ = Ui.Scope(out var reported);
			var scroll = Scroll(600, out var content);
			content.sizeDelta = new Vector2(200, 1000);
			var drag = scroll.gameObject.AddComponent<DragBehaviour>();
			var swipe = scroll.gameObject.AddComponent<SwipeRefreshRangeControl>();
			Ui.Set(swipe, "_scrollRect", scroll);
			Ui.Set(swipe, "_dragBehaviour", drag);
			var source = new Range { AtBack = true };
			swipe.ItemsSource = source;
			var refreshed = new List<int>();
			swipe.Refreshed.Subscribe(() => refreshed.Add(source.Backed));
			EngineLoop.Frame();

			// 0.2 past the bottom is 80 of the 400 scrollable: past the threshold of 50.
			scroll.verticalNormalizedPosition = -0.2f;
			ExecuteEvents.Execute(scroll.gameObject, new PointerEventData(null), ExecuteEvents.endDragHandler);
			source.AtBack = false;
			ExecuteEvents.Execute(scroll.gameObject, new PointerEventData(null), ExecuteEvents.endDragHandler);
			scroll.verticalNormalizedPosition = 0;
			UnityScope.Until(() => refreshed.Count > 0, 100);
			EngineLoop.Frame();
			Assert.Equal(new[] { 1 }, refreshed);
			Assert.Empty(reported);
		}
	}
}

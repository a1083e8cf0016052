using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelneLio.Support.Unity;
using WelneLio.UI.Controls;
using Xunit;

namespace DotRike.Tests
{
	class Orderable : MonoBehaviour, IOrderableObject
	{
		public float Value;
		public float Order => Value;
	}

	[Collection("Application")]
	public class UiLayoutTests
	{
		static string Names(Transform t) => string.Join(",", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name));

		[Fact]
		public void OrdererSortsChildrenByOrderEachFrame()
		{
			using var _ = Ui.Scope(out var reported);
			var orderer = new GameObject("orderer").AddComponent<OrdererBehaviour>();
			var items = new[] { 3f, 1f, 2f }.Select(o =>
			{
				var item = new GameObject($"o{o}").AddComponent<Orderable>();
				item.Value = o;
				item.transform.SetParent(orderer.transform);
				return item;
			}).ToArray();
			orderer.Reset();
			Assert.Equal("o1,o2,o3", Names(orderer.transform));
			items[0].Value = 0;
			EngineLoop.Frame();
			Assert.Equal("o3,o1,o2", Names(orderer.transform));
			Assert.Empty(reported);
		}

		[Fact]
		public void SortedSelectorPutsViewsInItemOrder()
		{
			using var _ = Ui.Scope(out var reported);
			var list = Ui.List<SortedSelector>(Ui.Prefab<UiItem>("item"));
			var items = new ObservableCollection<string> { "a", "b", "c" };
			list.DataContext = items;
			UnityScope.Until(() => Ui.Bound(list) == "a,b,c");
			items.Move(2, 0);
			string Order() => string.Join(",", Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i).gameObject)
				.Where(v => v.activeSelf).Select(v => v.GetComponent<BindingTarget>().DataContext));
			UnityScope.Until(() => Order() == "c,a,b");
			Assert.Empty(reported);
		}

		[Fact]
		public void ButtonPressStreamsLeftPressAndRelease()
		{
			using var _ = Ui.Scope(out var reported);
			var button = new GameObject("button").AddComponent<Button>();
			var seen = new List<bool>();
			button.OnPressAsObservable().Subscribe(x => seen.Add(x));
			void Send(PointerEventData.InputButton b)
			{
				var data = new PointerEventData(null) { button = b };
				ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerDownHandler);
				ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerUpHandler);
			}
			Send(PointerEventData.InputButton.Right);
			Send(PointerEventData.InputButton.Left);
			Assert.Equal(new[] { true, false }, seen);
		}

		[Fact]
		public void VirtualizingVerticalLayoutLaysOutItemsWithNobodyListening()
		{
			using var _ = Ui.Scope(out var reported);
			var layout = new GameObject("layout", typeof(RectTransform)).AddComponent<VirtualizingVerticalLayoutGroup>();
			var row = new GameObject("row", typeof(RectTransform));
			row.transform.SetParent(layout.transform, false);
			layout.UpdateItems(null, new[] { new VirtualizingListItem(0, "a", row) });
			EngineLoop.Frame();
			Assert.Empty(reported);
		}

		[Fact]
		public void TextTrimmerEndsAnOverflowingTextWithAnEllipsis()
		{
			using var _ = Ui.Scope(out var reported);
			var go = new GameObject("text", typeof(RectTransform));
			((RectTransform)go.transform).sizeDelta = new Vector2(50, 14);
			go.AddComponent<TextTrimmer>();
			var text = go.GetComponent<Text>();
			text.text = "abcdefghijklmnopqrstuvwxyz";
			EngineLoop.Frame();
			Assert.EndsWith("..", text.text);
			Assert.True(text.text.Length > 2 && text.preferredHeight <= 14 && text.preferredWidth <= 50);
			text.text = "abc";
			EngineLoop.Frame();
			Assert.Equal("abc", text.text);
			((RectTransform)go.transform).sizeDelta = Vector2.zero;
			text.text = "abcdef";
			var logged = new List<string>();
			Action<string, string, LogType> log = (m, s, t) => logged.Add(m);
			Debug.Logged += log;
			EngineLoop.Frame();
			Debug.Logged -= log;
			Assert.Equal("..", text.text);
			Assert.Empty(logged);
			Assert.Empty(reported);
		}
	}
}

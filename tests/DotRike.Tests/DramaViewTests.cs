using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using BrateVo.Drama.Views.Unity;
using UnityEngine;
using UnityEngine.UI;
using WelneLio.Audio;
using WelneLio.Resource.Unity;
using Xunit;
using Image = UnityEngine.UI.Image;
using Color = UnityEngine.Color;
using Size = BrateVo.Drama.ViewModels.Size;

namespace DotRike.Tests
{
	[Collection("Application")]
	public class DramaViewTests
	{
		static GameObject Child(Component parent, string name)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent.transform, false);
			return go;
		}
		static T Add<T>(Component parent, string name) where T : Component => Child(parent, name).AddComponent<T>();
		static T Part<T>(IElementView view) => view.GameObject.GetComponentInChildren<T>(true);
		static string State(IElementView view) => new[] { "01", "Selection" }.FirstOrDefault(view.GameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName);

		// A SceneView as its prefab would be: name, background colour and image (with its opacity group), the element root,
		// and an ElementViewSource whose template views have their Text and Image components and an animated state group.
		static SceneView SceneView()
		{
			var view = new GameObject("SceneView", typeof(RectTransform)).AddComponent<SceneView>();
			var background = Add<Image>(view, "BackgroundImage");
			Ui.Set(view, "_name", Add<Text>(view, "Name"));
			Ui.Set(view, "_backgroundColor", Add<Image>(view, "BackgroundColor"));
			Ui.Set(view, "_backgroundImage", background);
			Ui.Set(view, "_backgroundOpacity", background.gameObject.AddComponent<CanvasGroup>());
			Ui.Set(view, "_elementRoot", Child(view, "Elements").transform);
			var source = Add<ElementViewSource>(view, "Templates");
			(T, Transform) Template<T>(string field) where T : Component
			{
				var t = Add<T>(source, field);
				var root = Child(t, "Root");
				var states = t.gameObject.AddComponent<AnimatorElementStateGroup>();
				var animator = t.gameObject.AddComponent<Animator>();
				animator.runtimeAnimatorController = new RuntimeAnimatorController().AddState("01", 99).AddState("Selection", 99);
				Ui.Set(states, "_animator", animator);
				Ui.Set(t, "_elementStateGroups", new ElementStateGroup[] { states });
				Ui.Set(t, "_elementRoot", root);
				Ui.Set(t, "_canvasGroup", t.gameObject.AddComponent<CanvasGroup>());
				Ui.Set(t, "_scaleTransform", Add<RectTransform>(root.transform, "Scale"));
				Ui.Set(t, "_rotationTransform", Add<RectTransform>(root.transform, "Rotation"));
				Ui.Set(source, field, t);
				return (t, root.transform);
			}
			Template<PanelView>("_panel");
			var (image, imageRoot) = Template<SpriteImageView>("_image");
			Ui.Set(image, "_image", Add<Image>(imageRoot, "Sprite"));
			var mask = Add<Mask>(imageRoot, "Mask");
			Ui.Set(image, "_mask", mask);
			Ui.Set(image, "_maskImage", mask.gameObject.AddComponent<Image>());
			var (message, messageRoot) = Template<ImmediateMessageView>("_message");
			Ui.Set(message, "_text", Add<Text>(messageRoot, "Text"));
			Ui.Set(message, "_background", Add<Image>(messageRoot, "Background"));
			Ui.Set(message, "_pagingIcon", Add<Image>(messageRoot, "Paging"));
			view.ResourceProvider = source.ResourceProvider = new UnityResourcesResourceProvider();
			view.ElementViewFactory = source;
			return view;
		}

		// Blank art under the paths the opening asks for.
		static Dictionary<string, Sprite> Art() => new[] { "Actor/00001/001", "Background/00001" }.ToDictionary(p => p, p =>
		{
			var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
			Resources.Register(p, sprite);
			return sprite;
		});

		// The opening of the bundled data plays into the view's Scene; onWait sees each wait a few frames in and picks a choice.
		static void PlayOpening(SceneView view, Func<IElementView[], string> onWait)
		{
			var m = UnityScope.Result(DrMasterTests.Bundled());
			var opening = m.GetDrama(1).Dramas[0];
			var drama = opening.Librettos[0].ToGeneralDrama(opening.Title, 1280, 720, m.DramaSettingMaster);
			var player = new DramaPlayer(view.Scene, new AudioPlayer(new DramaPlayerTests.Audio()), new ElementStateManager(view));
			player.Waiting.SetHandler(async (items, ct) =>
			{
				await Task.Delay(30, ct);
				var pick = onWait(view.ElementViews.Where(v => items.Contains(v.Element)).ToArray());
				return items.FirstOrDefault(x => ((Message)x).Text == pick);
			});
			var play = player.PlayAsync(drama, default);
			UnityScope.Until(() => play.IsCompleted, 20000);
			play.GetAwaiter().GetResult();
		}

		[Fact]
		public void PlaysTheOpeningOnTheUnityComponents()
		{
			using var _ = new UnityScope();
			var art = Art();
			var view = SceneView();
			view.Scene = new Scene();
			var read = new List<string>();
			var offered = new List<(string, Vector2, string)>();
			(string, ElementStateGroup)[] last = null;
			PlayOpening(view, choices =>
			{
				// A plain wait: the narration shown with its paging icon once typed. A choice: "Stay", then "Go".
				if (choices.Length == 0)
				{
					read.AddRange(view.ElementViews.OfType<ImmediateMessageView>().Where(v => !string.IsNullOrEmpty(Part<Text>(v).text) && v.transform.Find("Root/Paging").gameObject.activeSelf).Select(v => Part<Text>(v).text));
					return null;
				}
				offered.AddRange(choices.Select(v => (Part<Text>(v).text, ((RectTransform)v.GameObject.transform).anchoredPosition, State(v))));
				last = choices.Select(v => (Part<Text>(v).text, v.GameObject.GetComponent<ElementStateGroup>())).ToArray();
				return offered.Count == 2 ? "Stay" : "Go";
			});

			Assert.Equal(new[] { "Where to?", "Let us go.", "Where to?", "Let us go." }, read);
			Assert.Equal(new[] { ("Go", new Vector2(20, -20), "Selection"), ("Stay", new Vector2(20, -100), "Selection") }, offered.Take(2).OrderBy(x => x.Item1));
			Assert.Equal(new[] { ("Go", "Selected"), ("Stay", "Unselected") }, last.Select(x => (x.Item1, x.Item2.CurrentState)).OrderBy(x => x.Item1));
			Assert.Equal(("go", art["Background/00001"], 1f), (view.transform.Find("Name").GetComponent<Text>().text, view.transform.Find("BackgroundImage").GetComponent<Image>().sprite, view.transform.Find("BackgroundImage").GetComponent<CanvasGroup>().alpha));
			// Portraits left, centre, right (y downward in the model, upward on screen); the shown one is hidden at the end.
			var views = view.ElementViews.ToArray();
			var portraits = views.OfType<SpriteImageView>().OrderBy(v => ((RectTransform)v.transform).anchoredPosition.x).ToArray();
			Assert.Equal(new[] { new Vector2(0, -296), new Vector2(448, -296), new Vector2(896, -296) }, portraits.Select(v => ((RectTransform)v.transform).anchoredPosition));
			Assert.Equal((art["Actor/00001/001"], false, 0f, "01"), (Part<Image>(portraits[0]).sprite, portraits[0].transform.Find("Root").gameObject.activeSelf, portraits[0].GetComponent<CanvasGroup>().alpha, State(portraits[0])));
			Assert.All(portraits, v => Assert.Equal(Vector3.one, v.transform.Find("Root/Scale").localScale));
			// The root panel holds the portraits, the window (its caption and dialog) and the narration; the choices are gone.
			Assert.Equal((2, 3, 3), (views.OfType<PanelView>().Count(), portraits.Length, views.OfType<ImmediateMessageView>().Count()));
			Assert.True(views.OfType<PanelView>().All(v => v.transform.Find("Root").gameObject.activeSelf));
			// The drama sizes the scene and leaves its place and colour (none: clear); the view then follows the Scene's changes.
			var (rect, colour) = ((RectTransform)view.transform, view.transform.Find("BackgroundColor").GetComponent<Image>());
			Assert.Equal((new Vector2(1280, 720), Vector2.zero, Color.clear), (rect.sizeDelta, rect.anchoredPosition, colour.color));
			view.Scene.Position.Y = 10;
			view.Scene.Size = new Size(640, 360);
			view.Scene.Background.Color = new BrateVo.Drama.ViewModels.Color(255, 255, 0, 0);
			view.Scene.Background.Color.G = 255;
			Assert.Equal((new Vector2(0, -10), new Vector2(640, 360), new Color(1, 1, 0, 1)), (rect.anchoredPosition, rect.sizeDelta, colour.color));
		}

		[Fact]
		public void PrefabViewsShowTheirPrefabsAndPassStatesToThem()
		{
			using var _ = new UnityScope();
			// The prefabs: a portrait and a message window (its text and waiting icon), each with a state group.
			var holder = new GameObject("Prefabs", typeof(RectTransform));
			holder.SetActive(false);
			Resources.Register("Actor/Portrait", Add<AnimatorElementStateGroup>(holder.transform, "Portrait").gameObject);
			var window = Add<MessageComponent>(holder.transform, "Window");
			window.gameObject.AddComponent<AnimatorElementStateGroup>();
			Ui.Set(window, "_text", Add<Text>(window, "Text"));
			Ui.Set(window, "_waitingIcon", Child(window, "Icon"));
			Resources.Register("Window/Plain", window.gameObject);

			var parent = new GameObject("Views", typeof(RectTransform));
			T View<T>() where T : Component { var v = Add<T>(parent.transform, typeof(T).Name); Ui.Set(v, "_elementRoot", Child(v, "Root")); return v; }
			var image = View<PrefabImageView>();
			image.ResourceProvider = new UnityResourcesResourceProvider();
			Ui.Set(image, "_mask", Add<Mask>(image, "Mask"));
			image.Element = new BrateVo.Drama.ViewModels.Image { Source = new Uri("Actor/Portrait", UriKind.Relative) };
			var message = View<PrefabMessageView>();
			message.ResourceProvider = new UnityResourcesResourceProvider();
			var text = new Message { Text = "Hello", IsTyping = true, FontSize = 20.5, Background = { Image = new Uri("Window/Plain", UriKind.Relative) } };
			message.Element = text;
			UnityScope.Until(() => message.GetComponentInChildren<MessageComponent>() != null);

			// The window catches up with the values set before it loaded, then follows them.
			var shown = message.GetComponentInChildren<MessageComponent>();
			Assert.Equal(("Hello", 20, false), (shown.Text.text, shown.Text.fontSize, shown.WaitingIcon.activeSelf));
			text.Text = "Bye";
			text.IsTyping = false;
			UnityScope.Until(() => shown.WaitingIcon.activeSelf);
			Assert.Equal("Bye", shown.Text.text);

			// A state reaches the groups of the loaded prefabs; a source removed takes its instance away.
			UnityScope.Wait(Task.WhenAll(image.GoToStateAsync("Shown"), message.GoToStateAsync("Shown")));
			Assert.Equal(new[] { "Shown", "Shown" }, parent.GetComponentsInChildren<AnimatorElementStateGroup>().Select(x => x.CurrentState));
			image.Element.Source = null;
			EngineLoop.Frame();
			Assert.Null(image.GetComponentInChildren<AnimatorElementStateGroup>());
		}

		[Fact]
		public void PrefabViewsWithoutAResourceProviderReportNothing()
		{
			using var _ = Ui.Scope(out var reported);
			var parent = new GameObject("Views", typeof(RectTransform));
			var message = Add<PrefabMessageView>(parent.transform, "Message");
			var text = new Message { Text = "Hello", FontSize = 20, Background = { Image = new Uri("Window/Plain", UriKind.Relative) } };
			message.Element = text;
			text.Text = "Bye";
			text.IsTyping = true;
			var image = Add<PrefabImageView>(parent.transform, "Image");
			Ui.Set(image, "_mask", Add<Mask>(image, "Mask"));
			image.Element = new BrateVo.Drama.ViewModels.Image { Source = new Uri("Actor/Portrait", UriKind.Relative) };
			EngineLoop.RunFrames(3);
			Assert.Empty(reported);
		}

		class Other : Element { }

		[Fact]
		public void UnknownElementTypeAndASceneReplacedMidPlay()
		{
			using var _ = new UnityScope();
			var view = SceneView();
			var elements = view.transform.Find("Elements");

			// The template source makes no view for an unknown element; the dynamic factory refuses it, its object left behind.
			view.Scene = new Scene { Element = new Other() };
			Assert.Empty(view.ElementViews);
			var factory = new DynamicElementViewFactory();
			Assert.Throws<ArgumentException>(() => factory.CreateElementView(new Other(), elements));
			Assert.IsType<PanelView>(factory.CreateElementView(new Panel(), elements));
			Assert.Equal(new[] { "OtherView", "PanelView" }, elements.Cast<Transform>().Select(x => x.name));
			// A panel holding a child from the start gets the child's view, though the templates set its element before their factory.
			var panel = new Panel { Children = { new Panel() } };
			view.Scene = new Scene { Element = panel };
			Assert.Contains(view.ElementViews, v => v.Element == panel.Children[0]);

			// A scene without an element clears the root. A scene view without a background image still takes the opacity.
			// Replaced at the first choice, the played scene's views go; the play ends on its own scene, with no view left
			// to put in a state, and the new scene's values stay.
			Ui.Set(view, "_backgroundImage", null);
			var played = view.Scene = new Scene();
			PlayOpening(view, choices =>
			{
				if (choices.Length > 0) view.Scene = new Scene { Name = "other", Background = { Opacity = 0.5 } };
				return "Go";
			});
			EngineLoop.Frame();
			Assert.Equal((0, "go", "other", 0.5f), (elements.childCount, played.Name, view.transform.Find("Name").GetComponent<Text>().text, view.transform.Find("BackgroundImage").GetComponent<CanvasGroup>().alpha));
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using BrateVo.Drama.Views.Unity;
using UnityEngine;
using UnityEngine.UI;
using WelneLio.UI.Controls;
using Xunit;
using Image = UnityEngine.UI.Image;
using Color = UnityEngine.Color;

namespace DotRike.Tests
{
	// A drama played as a page plays it: MainScene booted as example/Host boots it, the GameModel and the DramaPlayer taken
	// from the DataBag, a DramaMaster of the loaded masters converted with ToGeneralDrama, shown by MainScene's own drama view.
	[Collection("Application")]
	public class DramaInMainSceneTests
	{
		static MainScene Boot(string serverUrl)
		{
			PlayerPrefs.FilePath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs.json");
			Resources.Register("Settings/AppSettings", new TextAsset(File.ReadAllText(Path.Combine(DrMasterTests.Data, "Settings", "AppSettings.json")).Replace("http://127.0.0.1:5080/", serverUrl)));
			var root = new GameObject("MainScene");
			root.SetActive(false);
			var scene = root.AddComponent<MainScene>();
			Ui.Set(scene, "_pagePanel", NavHost.Child(root.transform, "Pages").transform);
			Ui.Set(scene, "_pageCachePanel", NavHost.Child(root.transform, "PageCache").transform);
			Ui.Set(scene, "_camera", NavHost.Child(root.transform, "Camera", typeof(Camera)).GetComponent<Camera>());
			var drama = NavHost.Child(root.transform, "Drama", typeof(SceneView)).GetComponent<SceneView>();
			Ui.Set(drama, "_backgroundColor", NavHost.Child(drama.transform, "BackgroundColor", typeof(Image)).GetComponent<Image>());
			var background = NavHost.Child(drama.transform, "BackgroundImage", typeof(Image), typeof(CanvasGroup));
			Ui.Set(drama, "_backgroundImage", background.GetComponent<Image>());
			Ui.Set(drama, "_backgroundOpacity", background.GetComponent<CanvasGroup>());
			Ui.Set(drama, "_elementRoot", NavHost.Child(drama.transform, "Elements").transform);
			Ui.Set(drama, "_name", NavHost.Child(drama.transform, "Name", typeof(Text)).GetComponent<Text>());
			Ui.Set(scene, "_dramaView", drama);
			root.SetActive(true);
			UnityScope.Until(() => scene.InitializedTask.IsCompleted, 20000);
			return scene;
		}

		// Plays the DramaMaster's drama on a 1280x720 screen; each wait is answered a few frames in with the view that answer
		// picks of those offered (none: a tap).
		static void Play(MainScene scene, int index, Func<IElementView[], IElementView> answer)
		{
			var masters = scene.GetDataBagValue<GameModel>().Masters;
			var drama = masters.GetDrama(1).Dramas[index];
			var player = scene.GetDataBagValue<DramaPlayer>();
			var view = scene.GetComponentInChildren<SceneView>();
			using var _ = player.Waiting.SetHandler(async (items, ct) =>
			{
				await Task.Delay(30, ct);
				return answer(view.ElementViews.Where(v => items.Contains(v.Element)).ToArray())?.Element;
			});
			var play = player.PlayAsync(drama.Librettos[0].ToGeneralDrama(drama.Title, 1280, 720, masters.DramaSettingMaster), default);
			UnityScope.Until(() => play.IsCompleted, 20000);
			play.GetAwaiter().GetResult();
		}

		// Inside an element view made in code: its scale and rotation transforms, then its element root.
		const string Root = "Scale/Rotation/Root/";
		static string Text(IElementView view) => view.GameObject.GetComponentInChildren<Text>().text;
		static T Part<T>(Component view, string path) => view.transform.Find(path).GetComponent<T>();

		[Fact]
		public void APagePlaysTheOpeningInMainScenesDramaView()
		{
			using var _ = new UnityScope();
			using var server = DrMasterTests.Server(DrMasterTests.Data);
			var errors = new List<string>();
			Action<string, string, LogType> log = (m, _, t) => { if (t != LogType.Log) errors.Add(m); };
			Debug.Logged += log;
			try
			{
				var scene = Boot(server.Url);
				var view = scene.GetComponentInChildren<SceneView>();
				// A tap at each line, read as shown: the text and the portrait beside it; at the choice, "Go".
				var shown = new List<(string, string)>();
				string[] offered = null;
				Play(scene, 0, choices =>
				{
					if (choices.Length > 0) { offered = choices.Select(Text).ToArray(); return choices.Single(v => Text(v) == "Go"); }
					var portrait = view.ElementViews.OfType<SpriteImageView>().Single(v => v.GetComponent<CanvasGroup>().alpha == 1);
					shown.AddRange(view.ElementViews.OfType<ImmediateMessageView>().Where(v => Text(v) != "" && v.transform.Find(Root + "PagingIcon").gameObject.activeSelf)
						.Select(v => (Text(v), Part<Image>(portrait, Root + "Mask/Image").sprite?.name)));
					return null;
				});

				Assert.Equal(new[] { ("Where to?", "001"), ("Let us go.", "001") }, shown);
				Assert.Equal(new[] { "Go", "Stay" }, offered.Order());
				// The scene's name and its background: the placeholder art of the bundled data, loaded from Resources.
				Assert.Equal(("go", "00001", 1f), (Part<Text>(view, "Name").text, Part<Image>(view, "BackgroundImage").sprite.name, Part<CanvasGroup>(view, "BackgroundImage").alpha));
			}
			finally { Debug.Logged -= log; }
		}

		[Fact]
		public void FaultsSeenInARun()
		{
			using var _ = new UnityScope();
			using var server = DrMasterTests.Server(DrMasterTests.Data);
			var scene = Boot(server.Url);
			var elements = scene.GetComponentInChildren<SceneView>().transform.Find("Elements");
			// The choice answered first with a tap, none of those offered: it waits on until "Go" is answered.
			var choiceWaits = 0;
			Color[] backgrounds = null;
			Play(scene, 0, choices =>
			{
				if (choices.Length == 0) return null;
				backgrounds = choices.Select(v => Part<Image>(v.GameObject.transform, Root + "Background").color).ToArray();
				return choiceWaits++ == 0 ? null : choices.Single(v => Text(v) == "Go");
			});
			Assert.Equal(2, choiceWaits);
			// The choices show their background colour (#C0000000); the root panel is sized to the scene on the first play.
			Assert.Equal(new[] { new Color(0, 0, 0, 192 / 255f), new Color(0, 0, 0, 192 / 255f) }, backgrounds);
			Assert.Equal(new Vector2(1280, 720), ((RectTransform)elements.GetChild(0)).sizeDelta);

			// Played again, the first play's root view goes with its element views.
			Play(scene, 1, choices => null);
			EngineLoop.Frame();
			var root = scene.GetDataBagValue<DramaPlayer>().Scene.Element;
			Assert.Same(root, Assert.Single(elements.Cast<Transform>()).GetComponent<PanelView>().Element);
			Assert.Equal(DramaPlayerTests.All(root).Count(), elements.GetComponentsInChildren<IElementView>(true).Length);
		}
	}
}

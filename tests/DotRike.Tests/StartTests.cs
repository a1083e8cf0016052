using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike.Game;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using BrateVo.Drama.Views.Unity;
using GameServer;
using GeneratedCommon.Tasks;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using UnityEngine;
using WelneLio.UI.Controls;
using Xunit;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace DotRike.Tests
{
	// The start: MainScene on the stand-in, built as the host builds it, with the settings pointing at a server stand-in on a free port.
	[Collection("Application")]
	public class StartTests
	{

		static MainScene Boot()
		{
			var root = new GameObject("MainScene");
			root.SetActive(false);
			var scene = root.AddComponent<MainScene>();
			Ui.Set(scene, "_pagePanel", NavHost.Child(root.transform, "Pages").transform);
			Ui.Set(scene, "_pageCachePanel", NavHost.Child(root.transform, "PageCache").transform);
			var drama = NavHost.Child(root.transform, "Drama", typeof(SceneView)).GetComponent<SceneView>();
			Ui.Set(drama, "_elementRoot", NavHost.Child(drama.transform, "Elements").transform);
			Ui.Set(scene, "_dramaView", drama);
			root.SetActive(true);
			UnityScope.Until(() => scene.InitializedTask.IsCompleted, 20000);
			return scene;
		}

		[Fact]
		public void MainSceneBootsTheGameAndLogsFireAndForgetErrors()
		{
			using var _ = new UnityScope();
			PlayerPrefs.FilePath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs.json");
			using var server = DrMasterTests.Server(DrMasterTests.Data);
			Resources.Register("Settings/AppSettings", new TextAsset(File.ReadAllText(Path.Combine(DrMasterTests.Data, "Settings", "AppSettings.json")).Replace("http://127.0.0.1:5080/", server.Url)));
			var errors = new List<string>();
			Action<string, string, LogType> log = (m, _, t) => { if (t != LogType.Log) errors.Add(m); };
			Debug.Logged += log;
			try
			{
				var scene = Boot();
				Assert.Same(EngineLoop.SynchronizationContext, Application.Current.SynchronizationContext);
				Assert.Same(scene.GroupNavigator, scene.GetDataBagValue<PageGroupNavigator>());
				// The drama view shows the player's scene, its element views made in code.
				scene.GetDataBagValue<DramaPlayer>().Scene.Element = new Panel();
				Assert.IsType<PanelView>(scene.GetComponentInChildren<SceneView>().ElementViews.Single());
				var game = scene.GetDataBagValue<GameModel>();
				Assert.Equal(new[] { 1, 2, 3 }, game.Masters.Shops.Select(x => x.Id));
				Assert.Empty(errors);

				// An error in a fire-and-forget task during the run reaches the Application MainScene made current and is logged.
				Task.Run(() => throw new InvalidOperationException("lost task")).FireAndForget();
				UnityScope.Until(() => errors.Count > 0);
				Assert.Contains("lost task", errors.Single());

				// A second start finds what the first saved.
				game.ItemModel.AddGold(25);
				UnityEngine.Object.Destroy(scene.gameObject);
				EngineLoop.Frame();
				Assert.Equal(25, Boot().GetDataBagValue<GameModel>().ItemModel.Gold.Item);
			}
			finally { Debug.Logged -= log; }
		}
	}
}

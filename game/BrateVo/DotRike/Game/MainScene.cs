using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using BrateVo.Drama.Views.Unity;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization.Json;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using UnityEngine;
using WelneLio.Audio;
using WelneLio.Audio.Unity;
using WelneLio.Resource.Unity;
using WelneLio.Storage;
using WelneLio.UI.Controls;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// The component on the main scene's root: the program's start. It makes the Application
    /// current, builds the GameModel from Settings/AppSettings (masters from the game's server,
    /// then the save data), puts it and the drama's player in the DataBag where pages find them,
    /// then lets the base start the page navigator.
    /// </summary>
    public class MainScene : CachedPageMainSceneBase
    {
        /// <summary>
        /// The drama's layer of the main scene: it shows the DramaPlayer's Scene.
        /// </summary>
        [SerializeField] private SceneView _dramaView = null;

        protected override void AwakeInternal()
        {
            base.AwakeInternal();
            // Awake runs on the main thread, so Current is the context Start captures as the
            // scene's. Unhandled errors of FireAndForget, frameworks and pages are logged.
            Application.Current = new Application(System.Threading.SynchronizationContext.Current, Debug.LogException);
        }

        protected override async Task StartAsync(CancellationToken ct)
        {
            var settings = JsonDocument.Parse(Resources.Load<TextAsset>("Settings/AppSettings").text).RootElement;
            string Setting(string name) => settings.GetProperty(name).GetString();
            TimeService.NtpServers = settings.GetProperty("ntp_servers").EnumerateArray().Select(x => x.GetString()).ToArray();

            var serializer = JsonSerializerFactory.Instance;
            var game = new GameModel(new PlayerPrefsStorage(Setting("cached_storage")), new PlayerPrefsStorage(Setting("uncached_storage")), serializer, Setting("save_key"));
            await game.LoadMastersAsync(new HttpApiClient(Setting("server_url"), serializer), serializer, ct);
            game.LoadSyncResult();
            this.SetDataBagValue(game);

            // The drama: a page converts a DramaMaster with ToGeneralDrama and plays it here, shown
            // by the drama view (its element views made in code, as no templates are in the tree).
            var audio = new AudioPlayer(new UnityAudioEngine(new UnityResourcesResourceProvider { RootPath = "Sounds" }, gameObject));
            this.SetDataBagValue(audio);
            // Its art (backgrounds, portraits) loads from Resources, as the sounds do from Resources/Sounds.
            _dramaView.ResourceProvider = new UnityResourcesResourceProvider();
            _dramaView.ElementViewFactory = new DynamicElementViewFactory { ResourceProvider = _dramaView.ResourceProvider };
            _dramaView.Scene = new Scene();
            this.SetDataBagValue(new DramaPlayer(_dramaView.Scene, audio, new ElementStateManager(_dramaView)));

            await base.StartAsync(ct);
            Debug.Log($"MainScene started: masters from {Setting("server_url")} ({game.Masters.Dungeons.Count()} dungeons, {game.Masters.Items.Count()} items), save data ({game.ItemModel.Gold.Item} gold), navigator started");
        }

        /// <summary>
        /// The game's page groups are not in the tree: none is registered.
        /// </summary>
        protected override Task InitializeNavigator(PageGroupNavigator navigator) => Task.CompletedTask;
    }
}

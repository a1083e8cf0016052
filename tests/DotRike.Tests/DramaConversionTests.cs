using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using WelneLio.Audio;
using Xunit;

namespace DotRike.Tests
{
	public class DramaConversionTests
	{
		// A drama of the bundled data (or another libretto under its title), converted as the game does on a 1280x720 screen.
		static async Task<BrateVo.Drama.Drama> Convert(int index, DramaLibretto libretto = null)
		{
			var m = await DrMasterTests.Bundled();
			var drama = m.GetDrama(1).Dramas[index];
			return (libretto ?? drama.Librettos[0]).ToGeneralDrama(drama.Title, 1280, 720, m.DramaSettingMaster);
		}

		static (Image Right, Image Left, Image Center, Panel Window, Message Narration) Layout(Scene scene)
		{
			var c = ((Panel)scene.Element).Children;
			return ((Image)c[0], (Image)c[1], (Image)c[2], (Panel)c[3], (Message)c[4]);
		}

		[Fact]
		public async Task PlaysEachBundledDramaWithItsChoices()
		{
			// Opening: "Stay" loads the main section again, then "Go" hides the portrait, rings the door and exits.
			var (player, audio, states) = DramaPlayerTests.Player();
			var view = new DramaPlayerTests.View(player) { Pick = "Stay" };
			player.Scene.PropertyChanged += (_, a) => { if (a.PropertyName == "Name" && player.Scene.Name == "stay") view.Pick = "Go"; };
			var narrated = new System.Collections.Generic.List<string>();
			player.Scene.PropertyChanged += (_, a) => { if (a.PropertyName == "Element") ((Panel)player.Scene.Element).Children.CollectionChanged += (_, c) =>
				{ if (c.NewStartingIndex == 4) ((Message)c.NewItems[0]).PropertyChanged += (s, e) => { if (e.PropertyName == "IsTyping" && s is Message { IsTyping: false } m) narrated.Add(m.Text); }; }; };

			await player.PlayAsync(await Convert(0), default).WaitAsync(TimeSpan.FromSeconds(20));

			var scene = player.Scene;
			var (right, left, center, window, narration) = Layout(scene);
			Assert.Equal(("go", 1280d, 720d), (scene.Name, scene.Size.Width, scene.Size.Height));
			Assert.Equal(new[] { "Where to?", "Let us go.", "Where to?", "Let us go." }, narrated); // main played twice
			Assert.Equal(("Let us go.", 0d, 20d), (narration.Text, narration.Opacity, narration.FontSize));
			Assert.True(window.IsVisible);
			// Three portraits of 384x360 at Y 296: left, centre and right; the shown one is focused, then hidden.
			Assert.Equal((0d, 448d, 896d, 296d), (left.Position.X, center.Position.X, right.Position.X, center.Position.Y));
			Assert.Equal(("Actor/00001/001", 101, 0d, false), (left.Source.OriginalString, left.ZIndex, left.Opacity, left.IsVisible));
			Assert.Equal(("Background/00001", 1d), (scene.Background.Image.OriginalString, scene.Background.Opacity));
			Assert.Equal(5, ((Panel)scene.Element).Children.Count); // the choices are gone
			Assert.Equal(new[] { "Stay", "Go" }, states.Log.Where(x => x.Item2 == "Selected").Select(x => ((Message)x.Item1).Text));
			Assert.Equal("01", states.Log[0].Item2); // the facial type
			Assert.Equal(new[] { ("bgm_home", AudioCategories.Bgm), ("v_rike_1", AudioCategories.SoundEffect), ("bgm_home", AudioCategories.Bgm), ("v_rike_1", AudioCategories.SoundEffect), ("se_door", AudioCategories.SoundEffect) },
				audio.Asked.Select(x => (x.PlayList.Tracks.Single().Name, x.PlayList.Category)));

			// Hint: stops the sounds and exits at once; the layout stands, hidden.
			(player, audio, _) = DramaPlayerTests.Player();
			await player.PlayAsync(await Convert(1), default).WaitAsync(TimeSpan.FromSeconds(5));
			(right, left, center, window, narration) = Layout(player.Scene);
			Assert.Equal(("main", false, false, 0d), (player.Scene.Name, left.IsVisible, window.IsVisible, narration.Opacity));
			Assert.Empty(audio.Asked);
		}

		[Fact]
		public async Task UnknownSectionCancelledPlayAndEmptySection()
		{
			var (player, audio, _) = DramaPlayerTests.Player();
			var unknown = await Convert(0, new DramaLibretto(new[] { new DramaSection("main", new DramaAction[] { new DramaActionLoadSection(sectionIdentifier: "nowhere") }) }));
			await Assert.ThrowsAsync<ArgumentException>(() => player.PlayAsync(unknown, default));

			// Cancelled at the first wait for the reader: the play ends and its music stops.
			using var cts = new CancellationTokenSource();
			player.Waiting.SetHandler((items, ct) => { cts.Cancel(); return Task.FromResult<Element>(null); });
			var opening = await Convert(0);
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => player.PlayAsync(opening, cts.Token));
			Assert.False(player.IsPlaying);
			Assert.Equal("Where to?", Layout(player.Scene).Narration.Text);
			await audio.Asked.Single().Task.WaitAsync(TimeSpan.FromSeconds(5));

			// An empty section builds the layout only and ends.
			await player.PlayAsync(await Convert(1, new DramaLibretto(new[] { new DramaSection("empty", new DramaAction[0]) })), default);
			Assert.Equal(("empty", 5), (player.Scene.Name, ((Panel)player.Scene.Element).Children.Count));
			Assert.False(Layout(player.Scene).Window.IsVisible);
		}
	}
}

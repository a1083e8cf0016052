using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama;
using BrateVo.Drama.Generator;
using BrateVo.Drama.Player;
using BrateVo.Drama.PrimitiveTypes;
using BrateVo.Drama.ViewModels;
using GeneratedCommon.Drama;
using WelneLio.Audio;
using Xunit;
using Color = BrateVo.Drama.Generator.Color;
using VmColor = BrateVo.Drama.ViewModels.Color;

namespace DotRike.Tests
{
	public class DramaPlayerTests
	{
		class Context : InstructionBuildingContext
		{
			public ConceptualCaptionedMessageWindow Window;
			public ConceptualBranch Branch;
			public ConceptualPortrait Portrait;
			public Context() : base(800, 600) { }
			public override IEnumerable<ConceptualElement> Elements => new ConceptualElement[] { Window, Branch, Portrait };
			protected override void InitializeElements()
			{
				Window = new ConceptualCaptionedMessageWindow("Window", this, new Rectangle { X = 0, Y = 400, Width = 800, Height = 200 }, 10);
				Branch = new ConceptualBranch("Branch", this, new Rectangle { X = 100, Y = 100, Width = 600, Height = 400 }, 10);
				Portrait = new ConceptualPortrait("Left", this, new Rectangle { X = 0, Y = 0, Width = 300, Height = 400 }, PortraitAlignment.Left);
			}
		}

		// A section is whatever the test does on the context.
		class Generator : InstructionGenerator<Action<Context>, Context>
		{
			public Generator() : base(800, 600) { }
			protected override Context CreateInstructionBuildingContext() => new Context();
			protected override void Generate(Action<Context> source, Context context) => source(context);
		}

		// Records every sequencer asked of it; all tracks load at once and play until stopped. A stopped channel
		// ends a moment later, as a frame-driven engine's does (the player stops sequencers while walking the engine's list).
		internal class Audio : TestAudioEngine
		{
			public List<AudioSequencer> Asked = new();
			public Audio() => Load.SetResult(new TestAudioData(new Track("any")));
			protected override AudioSequencer GetSequencer(IPlayList playList) { var s = base.GetSequencer(playList); lock (Asked) Asked.Add(s); return s; }
			protected override AudioChannel GetBlankChannel(AudioCategory category) => new Channel(this, category);
			class Channel(AudioEngine e, AudioCategory c) : AudioChannel(e, c)
			{
				public override void SetTime(float s) { }
				public override float GetTime() => 0;
				public override async Task Play(AudioData data, TimeSpan interval, CancellationToken ct) { await base.Play(data, interval, ct); await Task.Delay(10); }
			}
		}

		internal class States : IElementStateManager
		{
			public List<(Element, string)> Log = new();
			public Task GoToStateAsync(Element element, string state, CancellationToken ct) { lock (Log) Log.Add((element, state)); return Task.CompletedTask; }
		}

		// Answers Waiting as a view would, a moment later: a click for a plain wait (if Clicks), else the choice showing Pick.
		internal class View
		{
			public string Pick;
			public bool Clicks = true;
			public List<string> TypingWhenClicked = new();
			public View(DramaPlayer player) => player.Waiting.SetHandler(async (items, ct) =>
			{
				var list = items.ToArray();
				if (list.Length == 0 && !Clicks) await Task.Delay(Timeout.Infinite, ct);
				await Task.Delay(5, ct);
				if (list.Length == 0) lock (TypingWhenClicked) TypingWhenClicked.AddRange(All(player.Scene.Element).OfType<Message>().Where(x => x.IsTyping).Select(x => x.Text));
				return list.FirstOrDefault(x => ((Message)x).Text == Pick);
			});
		}

		internal static IEnumerable<Element> All(Element e) => new[] { e }.Concat(e is Panel p ? p.Children.SelectMany(All) : Enumerable.Empty<Element>());
		static Drama Of(params Procedure[] procedures) => new Drama { Title = "t", Procedures = procedures };
		internal static (DramaPlayer, Audio, States) Player(IDramaSelectionStateHolder holder = null)
		{
			var audio = new Audio();
			var states = new States();
			return (new DramaPlayer(new Scene(), new AudioPlayer(audio), states, holder), audio, states);
		}

		[Fact]
		public async Task PlaysAGeneratedSectionAndTheChosenBranch()
		{
			var g = new Generator();
			Procedure Section(string name, Action<Context> a) => new Procedure { Name = name, Instruction = g.Generate(a) };
			var drama = Of(new Procedure { Name = "init", Width = 800, Height = 600, Instruction = g.InitializationInstruction },
				Section("s", c =>
				{
					c.Portrait.Show("actor", "smile", null, 10, ActorAnimation.Fade);
					c.Window.Show("Alice", "Hello", 1000, "voice");
					c.SetBackgroundImage("bg");
					c.PlayMusic("bgm");
					c.Branch.Branch(7, new[] { "go", "stay" }.Select((x, i) => new BranchItem { Description = x, SectionIdentifier = x, BranchId = i + 1, FontSize = 30, TextColor = new Color(255, 0, 0, 0) }));
				}),
				Section("go", c => { c.Window.Show(null, "Went", 0); c.Exit(); }),
				Section("stay", c => { c.Window.Show(null, "Stayed", 0); c.Exit(); }));
			var holder = new DefaultDramaSelectionStateHolder();
			var (player, audio, states) = Player(holder);
			var view = new View(player) { Pick = "stay" };

			await player.PlayAsync(drama, default).WaitAsync(TimeSpan.FromSeconds(10));

			var scene = player.Scene;
			Assert.Equal(("stay", 800d, 600d), (scene.Name, scene.Size.Width, scene.Size.Height));
			var root = (Panel)scene.Element;
			var window = root.Children.OfType<Panel>().Single();
			var caption = (Message)window.Children[0];
			var dialog = (Message)window.Children[1];
			// The line was typed one character when the click skipped it; the chosen section's line followed it.
			Assert.Equal("H", Assert.Single(view.TypingWhenClicked));
			Assert.Equal(("Alice", false, "Stayed", false), (caption.Text, caption.IsVisible, dialog.Text, dialog.IsTyping));
			Assert.True(window.IsVisible);
			var portrait = root.Children.OfType<Image>().Single();
			Assert.Equal(("actor", 1d, true, 100), (portrait.Source.OriginalString, portrait.Opacity, portrait.IsVisible, portrait.ZIndex));
			Assert.Equal(("bg", 1d), (scene.Background.Image.OriginalString, scene.Background.Opacity));
			// The choice items were put in their states, then removed; the choice is remembered.
			Assert.DoesNotContain(root.Children, x => x is Message);
			Assert.Equal(new[] { "smile", "Selection", "Selection" }, states.Log.Take(3).Select(x => x.Item2));
			Assert.Equal(new[] { ("go", "Unselected"), ("stay", "Selected") }, states.Log.Skip(3).Select(x => (((Message)x.Item1).Text, x.Item2)).OrderBy(x => x.Item1));
			Assert.Equal(2, holder.GetLastSelectedId(7));
			Assert.True(holder.IsSelected(7, 2));
			// The voice played beside the line and was stopped on the click; the music goes on.
			Assert.Equal(new[] { ("voice", AudioCategories.SoundEffect), ("bgm", AudioCategories.Bgm) }, audio.Asked.Select(x => (x.PlayList.Tracks.Single().Name, x.PlayList.Category)));
			await audio.Asked[0].Task.WaitAsync(TimeSpan.FromSeconds(5));
			Assert.True(audio.Asked[1].IsPlaying);
		}

		[Fact]
		public async Task PlaysHandBuiltInstructionsGroupsAndACall()
		{
			var main = InstructionFactory.Sequential(
				InstructionFactory.BackgroundColor(new Color(0, 0, 0, 0), 0),
				InstructionFactory.ElementAddition(ElementType.Container, "p"),
				InstructionFactory.ElementAddition(ElementType.Image, "img", "p"),
				InstructionFactory.ElementAddition(ElementType.Dialog, "m"),
				InstructionFactory.Parallel(
					InstructionFactory.Position("img", 10, 20, 30), InstructionFactory.Size("img", 100, 50, 30),
					InstructionFactory.Rotation("img", 90, 0, 0, 1, 30), new InstructionScale { Name = "img", ScaleX = 2, ScaleY = 3, Duration = 30 },
					InstructionFactory.Opacity("img", 0.5, 30)),
				InstructionFactory.Order("img", 5), InstructionFactory.Visibility("p", false), InstructionFactory.ActorImage("img", "face.png"),
				InstructionFactory.Shake("img", 3, 20), InstructionFactory.Fade("img", 0.25, 10),
				InstructionFactory.Shake(4, 20), InstructionFactory.Fade(0.5, 10),
				InstructionFactory.DialogMessage("m", "Faded", 0, 20),
				InstructionFactory.DialogTextColor("m", new Color(255, 1, 2, 3)), InstructionFactory.DialogFont("m", 24),
				InstructionFactory.DialogMargin("m", 1, 2, 3, 4), InstructionFactory.DialogTextAlignment("m", HorizontalAlignment.Right, VerticalAlignment.Bottom),
				InstructionFactory.DialogBackground("m", "win.png", new Color(128, 9, 9, 9)),
				InstructionFactory.BackgroundColor(new Color(255, 10, 20, 30), 20), InstructionFactory.BackgroundImage("bg.png"),
				InstructionFactory.BackgroundImageOpacity(0.5, 10),
				InstructionFactory.Async(InstructionFactory.PlaySound("se")), InstructionFactory.Async(InstructionFactory.PlayBgm("bgm")),
				InstructionFactory.StopSound("se"),
				// CompleteAny ends with the shortest branch; an async wait nobody answers holds nothing up.
				new InstructionParallel { Mode = ParallelMode.CompleteAny, Instructions = new Instruction[] { new InstructionWait { Duration = 100000 }, new InstructionWait { Duration = 1 } } },
				InstructionFactory.Async(InstructionFactory.WaitReaction()),
				InstructionFactory.LoadProcedure("sub"),
				InstructionFactory.DialogMessage("m", "Back"),
				InstructionFactory.Exit(),
				InstructionFactory.DialogMessage("m", "never"));
			var sub = InstructionFactory.Sequential(InstructionFactory.Visibility("p", true), InstructionFactory.Async(InstructionFactory.PlaySound("jingle", 2)));
			var (player, audio, _) = Player();
			new View(player) { Clicks = false };
			var alphas = new List<byte>();
			player.Scene.PropertyChanged += (_, a) => { if (a.PropertyName == "Element") ((Panel)player.Scene.Element).Children.CollectionChanged += (_, e) =>
				{ if (e.NewItems[0] is Message m) m.TextColor.PropertyChanged += (_, _) => alphas.Add(m.TextColor.A); }; };

			await player.PlayAsync(Of(new Procedure { Name = "main", Instruction = main }, new Procedure { Name = "sub", Instruction = sub }), default).WaitAsync(TimeSpan.FromSeconds(10));

			var scene = player.Scene;
			var root = (Panel)scene.Element;
			var panel = (Panel)root.Children[0];
			var img = (Image)panel.Children.Single();
			var m = (Message)root.Children[1];
			Assert.Equal((10d, 20d, 100d, 50d, 2d, 3d), (img.Position.X, img.Position.Y, img.Size.Width, img.Size.Height, img.Scale.ScaleX, img.Scale.ScaleY));
			Assert.Equal(90, ((RotationAngleAxis)img.Rotation).Angle);
			Assert.Equal((5, 0.25, "face.png", null), (img.ZIndex, img.Opacity, img.Source.OriginalString, img.Mask));
			Assert.True(panel.IsVisible); // hidden by main, shown again by the called procedure
			Assert.Equal((0d, 0d, 0.5), (scene.Position.X, scene.Position.Y, root.Opacity));
			Assert.Equal(("Back", 24d, 255, 1, 2, 3), (m.Text, m.FontSize, m.TextColor.A, m.TextColor.R, m.TextColor.G, m.TextColor.B));
			Assert.Equal((1d, 4d, HorizontalAlignment.Right, VerticalAlignment.Bottom), (m.Margin.Left, m.Margin.Bottom, m.HorizontalTextAlignment, m.VerticalTextAlignment));
			Assert.Equal(("win.png", 128), (m.Background.Image.OriginalString, m.Background.Color.A));
			// The faded text went out to transparent and back before its colour was set.
			Assert.Contains((byte)0, alphas);
			Assert.Equal(255, alphas.Last());
			var bg = scene.Background;
			Assert.Equal((255, 10, 20, 30, "bg.png", 0.5), (bg.Color.A, bg.Color.R, bg.Color.G, bg.Color.B, bg.Image.OriginalString, bg.Opacity));
			Assert.Equal(new[] { ("se", AudioCategories.SoundEffect, 1), ("bgm", AudioCategories.Bgm, 0), ("jingle", AudioCategories.SoundEffect, 2) },
				audio.Asked.Select(x => (x.PlayList.Tracks.Single().Name, x.PlayList.Category, x.PlayList.Tracks.Single().LoopCount.Count)));
			await audio.Asked[0].Task.WaitAsync(TimeSpan.FromSeconds(5));
		}

		// A view that queues its taps for whichever wait reads next: a line typed out unskipped leaves no wait to take the tap.
		[Fact]
		public async Task ATapAfterALineTypedOutReachesTheNextWait()
		{
			var (player, _, _) = Player();
			var taps = System.Threading.Channels.Channel.CreateUnbounded<Element>();
			var asked = 0;
			player.Waiting.SetHandler(async (items, ct) => { Interlocked.Increment(ref asked); return await taps.Reader.ReadAsync(ct); });
			var main = InstructionFactory.Sequential(InstructionFactory.ElementAddition(ElementType.Dialog, "m"), InstructionFactory.DialogMessage("m", "Hi", 1),
				InstructionFactory.WaitReaction(), InstructionFactory.DialogMessage("m", "After"), InstructionFactory.Exit());
			var play = player.PlayAsync(Of(new Procedure { Name = "main", Instruction = main }), default);
			while (asked < 2) await Task.Delay(5);
			taps.Writer.TryWrite(null);
			await play.WaitAsync(TimeSpan.FromSeconds(5));
			Assert.Equal("After", ((Message)((Panel)player.Scene.Element).Children.Single()).Text);
		}

		[Fact]
		public async Task DefaultAnimationProviderMovesEachValueToItsTarget()
		{
			var p = new DefaultAnimationProvider();
			var e = new Image();
			var bg = new Background { Color = new VmColor(0, 0, 0, 0) };
			await Task.WhenAll(p.MoveTo(e, 10, 20, 30, default), p.Resize(e, 40, 50, 30, default), p.Rotate(e, new RotationAngleAxis(90, 0, 1, 0), 30, default),
				p.Scale(e, 2, 3, 30, default), p.Fade(e, 0, 30, default), p.Fade(bg, 0.5, 30, default), p.Fade(bg, new VmColor(255, 100, 50, 25), 30, default));
			Assert.Equal((10d, 20d, 40d, 50d, 2d, 3d, 0d), (e.Position.X, e.Position.Y, e.Size.Width, e.Size.Height, e.Scale.ScaleX, e.Scale.ScaleY, e.Opacity));
			Assert.Equal(Math.Sqrt(0.5), ((RotationQuaternion)e.Rotation).Value.Y, 6);
			Assert.Equal((0.5, 255, 100, 50, 25), (bg.Opacity, bg.Color.A, bg.Color.R, bg.Color.G, bg.Color.B));

			// A long fade cancelled at its first frame stops part-way, quietly.
			using var cts = new CancellationTokenSource();
			var f = new Image();
			f.PropertyChanged += (_, _) => cts.Cancel();
			await p.Fade(f, 0, 100000, cts.Token);
			Assert.InRange(f.Opacity, 0.5, 0.99999);
		}

		// The unknown procedure, the cancelled play and the empty section run through DramaConversionTests.
		[Fact]
		public async Task ASecondPlayIsRefusedWhileOnePlays()
		{
			var (player, _, _) = Player();
			using var cts = new CancellationTokenSource();
			var waiting = Of(new Procedure { Name = "w", Instruction = InstructionFactory.Sequential(new InstructionWait { Duration = 100000 }, InstructionFactory.BackgroundImage("x")) });
			var play = player.PlayAsync(waiting, cts.Token);
			await Assert.ThrowsAsync<InvalidOperationException>(() => player.PlayAsync(waiting, default));
			cts.Cancel();
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => play);
			Assert.False(player.IsPlaying);
			Assert.Null(player.Scene.Background.Image);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama;
using BrateVo.Drama.Generator;
using BrateVo.Drama.ViewModels;
using Xunit;
using Quaternion = BrateVo.Bcl.Quaternion;
using Color = BrateVo.Drama.Generator.Color;

namespace DotRike.Tests
{
	public class DramaGeneratorTests
	{
		class Context : InstructionBuildingContext
		{
			public ConceptualCaptionedMessageWindow Window;
			public ConceptualBranch Branch;
			public ConceptualNarration Narration;
			public Context() : base(800, 600) { }
			public override IEnumerable<ConceptualElement> Elements => new ConceptualElement[] { Window, Branch, Narration };
			protected override void InitializeElements()
			{
				Window = new ConceptualCaptionedMessageWindow("Window", this, new Rectangle { X = 0, Y = 400, Width = 800, Height = 200 }, 10);
				Branch = new ConceptualBranch("Branch", this, new Rectangle { X = 100, Y = 100, Width = 600, Height = 400 }, 10);
				Narration = new ConceptualNarration("Narration", this);
			}
		}

		// One section: a captioned line, then a choice between two sections, a background and music.
		class Generator : InstructionGenerator<string, Context>
		{
			public Generator() : base(800, 600) { }
			protected override Context CreateInstructionBuildingContext() => new Context();
			protected override void Generate(string source, Context context)
			{
				context.Window.Show("Alice", source, 30);
				context.Submit();
				context.Branch.Branch(7, new[] { "go", "stay" }.Select((x, i) => new BranchItem
					{ Description = x, SectionIdentifier = x, BranchId = i + 1, FontSize = 30, TextColor = new Color(255, 0, 0, 0), BackgroundColor = new Color(255, 9, 9, 9) }));
				context.SetBackgroundImage("bg", 1000);
				context.PlayMusic("bgm");
			}
		}

		static IEnumerable<Instruction> Flatten(Instruction x) => new[] { x }.Concat(x switch
		{
			InstructionSequential s => s.Instructions.SelectMany(Flatten),
			InstructionParallel p => p.Instructions.SelectMany(Flatten),
			InstructionAsync a => Flatten(a.Instruction),
			_ => Enumerable.Empty<Instruction>(),
		});

		[Fact]
		public void GenerateBuildsTheWindowLineTheChoiceAndTheBackground()
		{
			var generator = new Generator();
			var drama = new Drama { Title = "t", Procedures = new[] {
				new Procedure { Instruction = generator.InitializationInstruction },
				new Procedure { Name = "s", Instruction = generator.Generate("Hello") } } };
			var init = Flatten(drama.Procedures.First().Instruction).ToList();
			var root = drama.Procedures.Last().Instruction;
			var section = Flatten(root).ToList();

			// The window is a panel (Container) holding message dialogs, made once in the initialization.
			Assert.Contains(init, x => x is InstructionElementAddition { Name: "Window", ElementType: ElementType.Panel });
			Assert.Contains(init, x => x is InstructionElementAddition { Name: "Window.Dialog", ElementType: ElementType.Message, ParentName: "Window" });
			Assert.DoesNotContain(section, x => x is InstructionElementAddition { Name: "Window" });
			Assert.Same(drama.Procedures.First().Instruction, generator.InitializationInstruction);
			// Each submitted group runs in parallel with the others.
			Assert.Equal(2, Assert.IsType<InstructionParallel>(root).Instructions.Count());

			Assert.Contains(section, x => x is InstructionDialogMessage { Name: "Window.Caption", Message: "Alice" });
			var line = Flatten(((InstructionParallel)root).Instructions.First()).ToList();
			var message = line.FindIndex(x => x is InstructionDialogMessage { Name: "Window.Dialog", Message: "Hello", TextDuration: 30 });
			Assert.IsType<InstructionWaitReaction>(line[message + 1]);

			var wait = section.OfType<InstructionWaitReaction>().Single(x => x.Id == 7);
			Assert.Equal(new[] { ("Branch1", "go", 1), ("Branch2", "stay", 2) },
				wait.Items.Cast<SelectionItemLoadProcedure>().Select(x => (x.ElementName, x.ProcedureName, x.Id.Value)));
			// Items stack downward: 100 + 10 + (30 + 20 + 10) * 1.
			Assert.Contains(section, x => x is InstructionPosition { Name: "Branch2", X: 110, Y: 170 });
			Assert.Contains(section, x => x is InstructionDialogBackgroundColor { Name: "Branch1", Color.R: 9 });
			Assert.Contains(section, x => x is InstructionDialogBackgroundImage { Name: "Branch1" });
			Assert.Contains(section, x => x is InstructionElementRemoves { Name: "Branch2" });
			Assert.Contains(section, x => x is InstructionLoadProcedure { ProcedureName: null });

			// The background fades out and in over half the duration each.
			Assert.Equal(new[] { (0d, 500), (1d, 500) }, section.OfType<InstructionBackgroundImageOpacity>().Select(x => (x.Opacity, x.Duration)));
			Assert.Contains(section, x => x is InstructionAsync { Instruction: InstructionPlayBgm { Audio: "bgm" } });
		}

		[Fact]
		public void NarrationNeedsAMessage()
		{
			var context = new Context();
			Assert.Throws<InvalidOperationException>(() => context.Narration.Narrate(new string[0], 0, 0));
		}

		[Fact]
		public void ViewModelsRaisePropertyChangedOnChange()
		{
			var names = new List<string>();
			var message = new Message();
			message.PropertyChanged += (_, e) => names.Add(e.PropertyName);
			message.Text = "a";
			message.Text = "a";
			message.Opacity = 0.5;
			message.Position = new BrateVo.Drama.ViewModels.Point(1, 2);
			message.TextColor.A = 0;
			Assert.Equal(new[] { "Text", "Opacity", "Position" }, names);
		}

		[Fact]
		public void RotationsTurnIntoQuaternionsAndBlendTheShortWay()
		{
			var half = new RotationAngleAxis(180, 0, 2, 0).ToQuaternion();
			Assert.Equal((0, 1, 0, 0), (Math.Round(half.X, 6), Math.Round(half.Y, 6), Math.Round(half.Z, 6), Math.Round(half.W, 6)));
			var identity = new RotationQuaternion().Value;
			var blend = Quaternion.Lerp(identity, half, 0.5);
			Assert.Equal(Math.Sqrt(0.5), blend.Y, 6);
			Assert.Equal(Math.Sqrt(0.5), blend.W, 6);
			// -identity is the same turn: the blend stays at identity instead of passing through zero.
			Assert.Equal(1, Quaternion.Lerp(identity, new Quaternion(0, 0, 0, -1), 0.5).W, 6);
		}

		[Fact]
		public async Task ShakeJittersWithinTheDistanceAndRestoresOnCancel()
		{
			var point = new BrateVo.Drama.ViewModels.Point(10, 20);
			var xs = new List<double>();
			using var cts = new CancellationTokenSource();
			// Cancelled at the third jitter, however long the frames take.
			point.PropertyChanged += (_, e) => { if (e.PropertyName == "X") xs.Add(point.X); if (xs.Count == 3) cts.Cancel(); };
			await Assert.ThrowsAnyAsync<OperationCanceledException>(() => point.ShakeAsync(5, 10000, 1, cts.Token));
			Assert.True(xs.Count > 2);
			Assert.All(xs, x => Assert.InRange(x, 5, 15));
			Assert.Equal((10d, 20d), (point.X, point.Y));
		}
	}
}

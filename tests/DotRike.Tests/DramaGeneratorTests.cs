using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.Drama;
using BrateVo.Drama.Generator;
using Xunit;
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
	}
}

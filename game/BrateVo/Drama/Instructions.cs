using System.Collections.Generic;
using BrateVo.Drama.Generator;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama
{
    public abstract class Instruction { }

    /// <summary>
    /// An instruction acting on the element named Name.
    /// </summary>
    public abstract class InstructionElement : Instruction
    {
        public string Name { get; set; }
    }

    public class InstructionNone : Instruction { }
    public class InstructionExit : Instruction { }

    public class InstructionElementAddition : InstructionElement
    {
        public ElementType ElementType { get; set; }
        public string ParentName { get; set; }
    }

    public class InstructionElementRemoves : InstructionElement { }

    public class InstructionPosition : InstructionElement
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Duration { get; set; }
    }

    public class InstructionSize : InstructionElement
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Duration { get; set; }
    }

    /// <summary>
    /// Angle in degrees about the axis (AxisX, AxisY, AxisZ).
    /// </summary>
    public class InstructionRotation : InstructionElement
    {
        public double Angle { get; set; }
        public double AxisX { get; set; }
        public double AxisY { get; set; }
        public double AxisZ { get; set; }
        public int Duration { get; set; }
    }

    public class InstructionScale : InstructionElement
    {
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public int Duration { get; set; }
    }

    public class InstructionOrder : InstructionElement
    {
        public int Order { get; set; }
    }

    public class InstructionVisibility : InstructionElement
    {
        public bool IsVisible { get; set; }
    }

    public class InstructionOpacity : InstructionElement
    {
        public double Opacity { get; set; }
        public int Duration { get; set; }
    }

    public class InstructionEffect : InstructionElement
    {
        public Effect Effect { get; set; }
    }

    public class InstructionState : InstructionElement
    {
        public string StateName { get; set; }
    }

    public class InstructionActorImage : InstructionElement
    {
        public string Image { get; set; }
        public string Mask { get; set; }
    }

    public class InstructionDialogTextColor : InstructionElement
    {
        public Color Color { get; set; }
    }

    public class InstructionDialogBackgroundImage : InstructionElement
    {
        public string Image { get; set; }
    }

    public class InstructionDialogBackgroundColor : InstructionElement
    {
        public Color Color { get; set; }
    }

    public class InstructionDialogFont : InstructionElement
    {
        public int FontSize { get; set; }
    }

    public class InstructionDialogMargin : InstructionElement
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
    }

    public class InstructionDialogAlignment : InstructionElement
    {
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        public VerticalAlignment VerticalTextAlignment { get; set; }
    }

    /// <summary>
    /// TextDuration: milliseconds per typed character (0 shows the text at once); EffectDuration:
    /// fade out and in of the text colour (0 for none).
    /// </summary>
    public class InstructionDialogMessage : InstructionElement
    {
        public string Message { get; set; }
        public int TextDuration { get; set; }
        public int EffectDuration { get; set; }
    }

    public class InstructionPlayBgm : Instruction
    {
        public string Audio { get; set; }
        public int? LoopCount { get; set; }
        public double? Volume { get; set; }
        public int FadeDuration { get; set; }
    }

    public class InstructionPlaySound : Instruction
    {
        public string Audio { get; set; }
        public int? LoopCount { get; set; }
        public double? Volume { get; set; }
        public int FadeDuration { get; set; }
    }

    public class InstructionStopBgm : Instruction
    {
        public int FadeDuration { get; set; }
    }

    public class InstructionStopAllSounds : Instruction
    {
        public int FadeDuration { get; set; }
    }

    public class InstructionStopSound : Instruction
    {
        public string Audio { get; set; }
        public int FadeDuration { get; set; }
    }

    public class InstructionBackgroundColor : Instruction
    {
        public Color Color { get; set; }
        public int Duration { get; set; }
    }

    public class InstructionBackgroundImage : Instruction
    {
        public string Image { get; set; }
    }

    public class InstructionBackgroundImageOpacity : Instruction
    {
        public double Opacity { get; set; }
        public int Duration { get; set; }
    }

    public class InstructionDisplayEffect : Instruction
    {
        public Effect Effect { get; set; }
    }

    /// <summary>
    /// A null ProcedureName loads the procedure of the last choice.
    /// </summary>
    public class InstructionLoadProcedure : Instruction
    {
        public string ProcedureName { get; set; }
    }

    public class InstructionSequential : Instruction
    {
        public IEnumerable<Instruction> Instructions { get; set; }
    }

    public class InstructionParallel : Instruction
    {
        public IEnumerable<Instruction> Instructions { get; set; }
        public ParallelMode Mode { get; set; } = ParallelMode.CompleteAll;
    }

    public class InstructionAsync : Instruction
    {
        public Instruction Instruction { get; set; }
    }

    public class InstructionWait : Instruction
    {
        public int Duration { get; set; }
    }

    /// <summary>
    /// Waits for a reaction; with Items, for the choice of one of them (Id names the choice list).
    /// </summary>
    public class InstructionWaitReaction : Instruction
    {
        public int? Id { get; set; }
        public IEnumerable<SelectionItem> Items { get; set; }
    }
}

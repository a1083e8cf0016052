using BrateVo.Drama.Generator;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama
{
    /// <summary>
    /// Builds the instructions of a drama; durations are in milliseconds.
    /// </summary>
    public static class InstructionFactory
    {
        public static Instruction None() => new InstructionNone();
        public static Instruction Exit() => new InstructionExit();

        public static Instruction ElementAddition(ElementType elementType, string name, string parentName = null)
            => new InstructionElementAddition { ElementType = elementType, Name = name, ParentName = parentName };
        public static Instruction ElementRemoves(string name) => new InstructionElementRemoves { Name = name };

        public static Instruction Position(string name, int x, int y, int duration = 0)
            => new InstructionPosition { Name = name, X = x, Y = y, Duration = duration };
        public static Instruction Size(string name, int width, int height, int duration = 0)
            => new InstructionSize { Name = name, Width = width, Height = height, Duration = duration };
        public static Instruction Rotation(string name, double angle, double axisX, double axisY, double axisZ, int duration = 0)
            => new InstructionRotation { Name = name, Angle = angle, AxisX = axisX, AxisY = axisY, AxisZ = axisZ, Duration = duration };
        public static Instruction Order(string name, int order) => new InstructionOrder { Name = name, Order = order };
        public static Instruction Visibility(string name, bool isVisible) => new InstructionVisibility { Name = name, IsVisible = isVisible };
        public static Instruction Opacity(string name, double opacity, int duration = 0)
            => new InstructionOpacity { Name = name, Opacity = opacity, Duration = duration };
        public static Instruction State(string name, string stateName) => new InstructionState { Name = name, StateName = stateName };
        public static Instruction ActorImage(string name, string image) => new InstructionActorImage { Name = name, Image = image };

        // 要素の揺れとフェード
        public static Instruction Shake(string name, double distance, int duration)
            => new InstructionEffect { Name = name, Effect = new Shake { Distance = distance, Duration = duration } };
        public static Instruction Fade(string name, double opacity, int duration)
            => new InstructionEffect { Name = name, Effect = new Fade { Opacity = opacity, Duration = duration } };
        // 画面全体の揺れとフェード
        public static Instruction Shake(double distance, int duration)
            => new InstructionDisplayEffect { Effect = new Shake { Distance = distance, Duration = duration } };
        public static Instruction Fade(double opacity, int duration)
            => new InstructionDisplayEffect { Effect = new Fade { Opacity = opacity, Duration = duration } };

        public static Instruction DialogTextColor(string name, Color color) => new InstructionDialogTextColor { Name = name, Color = color };
        public static Instruction DialogBackground(string name, string image, Color color)
            => Sequential(
                new InstructionDialogBackgroundImage { Name = name, Image = image },
                new InstructionDialogBackgroundColor { Name = name, Color = color });
        public static Instruction DialogFont(string name, int fontSize) => new InstructionDialogFont { Name = name, FontSize = fontSize };
        public static Instruction DialogMargin(string name, int left, int top, int right, int bottom)
            => new InstructionDialogMargin { Name = name, Left = left, Top = top, Right = right, Bottom = bottom };
        public static Instruction DialogTextAlignment(string name, HorizontalAlignment horizontal, VerticalAlignment vertical)
            => new InstructionDialogAlignment { Name = name, HorizontalTextAlignment = horizontal, VerticalTextAlignment = vertical };
        public static Instruction DialogMessage(string name, string message, int textDuration = 0, int effectDuration = 0)
            => new InstructionDialogMessage { Name = name, Message = message, TextDuration = textDuration, EffectDuration = effectDuration };

        public static Instruction PlayBgm(string audio, int? loopCount = null, double? volume = null, int fadeDuration = 0)
            => new InstructionPlayBgm { Audio = audio, LoopCount = loopCount, Volume = volume, FadeDuration = fadeDuration };
        public static Instruction StopBgm(int fadeDuration = 0) => new InstructionStopBgm { FadeDuration = fadeDuration };
        public static Instruction PlaySound(string audio, int? loopCount = null, double? volume = null, int fadeDuration = 0)
            => new InstructionPlaySound { Audio = audio, LoopCount = loopCount, Volume = volume, FadeDuration = fadeDuration };
        public static Instruction StopSound(string audio, int fadeDuration = 0) => new InstructionStopSound { Audio = audio, FadeDuration = fadeDuration };
        public static Instruction StopAllSounds(int fadeDuration = 0) => new InstructionStopAllSounds { FadeDuration = fadeDuration };

        public static Instruction BackgroundColor(Color color, int duration) => new InstructionBackgroundColor { Color = color, Duration = duration };
        public static Instruction BackgroundImage(string image) => new InstructionBackgroundImage { Image = image };
        public static Instruction BackgroundImageOpacity(double opacity, int duration)
            => new InstructionBackgroundImageOpacity { Opacity = opacity, Duration = duration };

        public static Instruction LoadProcedure(string procedureName = null) => new InstructionLoadProcedure { ProcedureName = procedureName };
        public static Instruction Sequential(params Instruction[] instructions) => new InstructionSequential { Instructions = instructions };
        public static Instruction Parallel(params Instruction[] instructions) => new InstructionParallel { Instructions = instructions };
        public static Instruction Async(Instruction instruction) => new InstructionAsync { Instruction = instruction };
        public static Instruction WaitReaction(int? id = null, SelectionItem[] items = null) => new InstructionWaitReaction { Id = id, Items = items };
    }
}

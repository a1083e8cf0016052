/*
 * Builds renderer instructions for one actor portrait image. The constructor queues creation of a
 * hidden, fully transparent image at a fixed rectangle and layer. Show, Hide and Display then
 * append instruction sequences to the shared context, while Focus and Unfocus return their layer
 * changes for the caller to place. Show makes the image visible and sets its picture, flip and
 * state before animating. Hide animates before hiding. Each appearance change is an instant
 * opacity switch, a timed fade, or a slide from beside the rectangle.
 */
using PrimitiveTypes = BrateVo.Drama.PrimitiveTypes;
using GeneratedCommon.Drama;

namespace BrateVo.Drama.Generator
{
    /// <summary>
    /// Actor portrait image on layer Order; Show and Hide animate it, Focus raises it one layer
    /// above its peers.
    /// </summary>
    public class ConceptualPortrait : ConceptualElement
    {
        /// <summary>
        /// Every instruction targets this element name, built from the portrait name plus ".Image",
        /// so a portrait named "Hero" drives the element "Hero.Image".
        /// </summary>
        private string ImageName;

        /// <summary>
        /// Resting position and size; the slide animation also derives its off-rectangle start and
        /// end point from X and Width.
        /// </summary>
        public Rectangle Rectangle { get; }

        public GeneratedCommon.Drama.PortraitAlignment Alignment { get; }

        /// <summary>
        /// Base layer: Focus emits Order + 1 and Unfocus emits Order again.
        /// </summary>
        public int Order { get; }

        public ConceptualPortrait(string name, InstructionBuildingContext context, Rectangle rectangle, GeneratedCommon.Drama.PortraitAlignment alignment, int order = ActorOrderOffset)
            : base(name, context)
        {
            ImageName = name + ".Image";
            Rectangle = rectangle;
            Alignment = alignment;
            Order = order;

            // Created invisible at opacity 0 so Show's fade or slide always starts from hidden.
            context.AddInstruction(
                InstructionFactory.Sequential(
                    InstructionFactory.ElementAddition(ElementType.Image, ImageName),
                    InstructionFactory.Position(ImageName, Rectangle.X, Rectangle.Y),
                    InstructionFactory.Size(ImageName, Rectangle.Width, Rectangle.Height),
                    InstructionFactory.Order(ImageName, order),
                    InstructionFactory.Opacity(ImageName, 0d),
                    InstructionFactory.Visibility(ImageName, false),
                    InstructionFactory.None()));
        }

        // 表示
        public void Show(string actorPath, string facialPath, GeneratedCommon.Drama.SpriteEffects? effects = null, int? duration = null, GeneratedCommon.Drama.ActorAnimation animation = GeneratedCommon.Drama.ActorAnimation.None)
        {
            // Visibility is switched on before the appearance instruction, so a fade or slide in
            // plays on a visible element rather than a hidden one.
            Context.AddInstruction(
                InstructionFactory.Sequential(
                    InstructionFactory.Visibility(ImageName, true),
                    CreateDisplayInstruction(actorPath, facialPath, effects),
                    CreateActorAppearanceInstruction(appeared: true, duration, animation),
                    InstructionFactory.None()));
        }

        // 非表示
        public void Hide(int? duration = null, GeneratedCommon.Drama.ActorAnimation animation = GeneratedCommon.Drama.ActorAnimation.None)
        {
            // The reverse of Show: the fade or slide out runs first and visibility is turned off
            // last, so the exit animation is still seen.
            Context.AddInstruction(
                InstructionFactory.Sequential(
                    CreateActorAppearanceInstruction(appeared: false, duration, animation),
                    InstructionFactory.Visibility(ImageName, false),
                    InstructionFactory.None()));
        }

        // 画像の表示変更
        public void Display(string imagePath, string state, GeneratedCommon.Drama.SpriteEffects? effects)
        {
            // Only swaps picture, flip and state; visibility and opacity are left untouched.
            Context.AddInstruction(CreateDisplayInstruction(imagePath, state, effects));
        }

        // 視線を向ける
        public Instruction Focus()
        {
            // One above the base order places a focused portrait over unfocused ones in the same
            // band.
            return InstructionFactory.Sequential(
                InstructionFactory.Order(ImageName, Order + 1),
                InstructionFactory.None());
        }

        // 視線を外す
        public Instruction Unfocus()
        {
            // Like Focus, this is returned rather than queued, so the caller decides where the
            // layer reset goes.
            return InstructionFactory.Sequential(
                InstructionFactory.Order(ImageName, Order),
                InstructionFactory.None());
        }

        // 表示用の Instruction を生成
        private Instruction CreateDisplayInstruction(string imagePath, string state, GeneratedCommon.Drama.SpriteEffects? effects)
        {
            // The picture and the rotation instruction are always emitted; a State instruction is
            // added only for a non-empty state, otherwise None fills its slot.
            return InstructionFactory.Sequential(
                InstructionFactory.ActorImage(ImageName, imagePath),
                GetRotationInstruction(effects),
                !string.IsNullOrEmpty(state) ? InstructionFactory.State(ImageName, state) : InstructionFactory.None(),
                InstructionFactory.None());
        }

        // 回転用の Instruction を生成
        private Instruction GetRotationInstruction(GeneratedCommon.Drama.SpriteEffects? effects)
        {
            var v = effects.IsFlipVertically();
            var h = effects.IsFlipHorizontally();
            // Flipping is a 180 degree turn about an axis: Y axis for horizontal, X axis for
            // vertical, and Z axis for both.
            var angle = (v || h) ? 180 : 0;

            // Both flips give 180 degrees about (0, 0, -1); only horizontal gives 180 about (0, 1,
            // 0); only vertical gives 180 about (1, 0, 0); no flip emits None and no Rotation
            // instruction.
            return h && v ? InstructionFactory.Rotation(ImageName, angle, 0, 0, -1) :
                h ? InstructionFactory.Rotation(ImageName, angle, 0, 1, 0) :
                v ? InstructionFactory.Rotation(ImageName, angle, 1, 0, 0) :
                InstructionFactory.None();
        }

        private Instruction CreateActorAppearanceInstruction(bool appeared, int? duration = null, GeneratedCommon.Drama.ActorAnimation animation = GeneratedCommon.Drama.ActorAnimation.None)
        {
            switch (animation)
            {
                case GeneratedCommon.Drama.ActorAnimation.None:
                    // No animation is an instant opacity change with duration 0.
                    return CreateAppearanceInstruction(appeared);
                case GeneratedCommon.Drama.ActorAnimation.Fade:
                    // A null duration fades instantly.
                    return CreateFadeInstruction(appeared, duration ?? 0);
                case GeneratedCommon.Drama.ActorAnimation.Slide:
                    // The nullable duration is passed on as is; CreateSlideInstruction treats null
                    // as 0.
                    return CreateSlideInstruction(appeared, duration);
                // Unknown animation values produce no opacity change, so the portrait stays at its
                // previous opacity.
                default:
                    return InstructionFactory.None();
            }
        }

        // 即時
        private Instruction CreateAppearanceInstruction(bool appeared) => CreateFadeInstruction(appeared, 0);

        // フェード
        private Instruction CreateFadeInstruction(bool appeared, int duration)
        {
            // Opacity goes to 1 when appearing and 0 when disappearing. For example, Fade with
            // duration 500 on Hide takes opacity from its current value to 0 over 500.
            return InstructionFactory.Sequential(
                InstructionFactory.Opacity(ImageName, appeared ? 1 : 0, duration));
        }

        // スライド
        private Instruction CreateSlideInstruction(bool appeared, int? duration = 0)
        {
            // 端っこに移動して、定位置に移動する
            var offX = Alignment == GeneratedCommon.Drama.PortraitAlignment.Left ?
                Rectangle.X - Rectangle.Width :
                Rectangle.X + Rectangle.Width;

            // For Left alignment with X 100 and Width 300, offX is -200; any other alignment gives
            // 400. Appearing jumps to offX at full opacity and moves to X over the duration.
            // Disappearing moves to offX over the duration, drops opacity to 0, then snaps back to
            // X so the element rests at its rectangle again.
            return appeared ?
                InstructionFactory.Sequential(
                    InstructionFactory.Position(ImageName, offX, Rectangle.Y),
                    InstructionFactory.Opacity(ImageName, 1d),
                    InstructionFactory.Position(ImageName, Rectangle.X, Rectangle.Y, duration ?? 0)) :
                InstructionFactory.Sequential(
                    InstructionFactory.Position(ImageName, offX, Rectangle.Y, duration ?? 0),
                    InstructionFactory.Opacity(ImageName, 0d),
                    InstructionFactory.Position(ImageName, Rectangle.X, Rectangle.Y));
        }
    }
}

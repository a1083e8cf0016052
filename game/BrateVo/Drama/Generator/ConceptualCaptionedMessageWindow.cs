/*
 * Builds a container element holding two dialogs, a caption strip above a message dialog, and
 * queues instructions that put text on them. The constructor queues the whole layout once, with
 * the container hidden. Show then makes the container visible, sets or hides the caption, writes
 * the message, waits for a reaction and handles an optional voice. Because DialogName is
 * overridden, the inherited SetFont, SetTextColor, SetTextAlignment and SetBackground act on the
 * inner message dialog, while the SetCaption methods target the caption.
 */
using PrimitiveTypes = BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.Generator
{
    // 上にキャプションをもったダイアログ
    public class ConceptualCaptionedMessageWindow : ConceptualWindow
    {
        public int Margin { get; }
        private string CaptionName { get; }
        /// <summary>
        /// Overrides the base value so the inherited setters address the inner dialog, name +
        /// ".Dialog", rather than the container named by Name.
        /// </summary>
        protected override string DialogName { get; }

        public ConceptualCaptionedMessageWindow(string name, InstructionBuildingContext context, Rectangle rectangle, int margin, int order = MessageWindowOrderOffset)
            : base(name, context, rectangle)
        {
            Margin = margin;

            // The message dialog is inset by Margin on each side. The caption is a fixed 50 high,
            // half the dialog width, and sits directly above the dialog's top edge. Example:
            // Rectangle X=0, Y=400, Width=800, Height=200 with margin 10 puts the dialog at (10,
            // 410) sized 780x180 and the caption at (10, 360) sized 390x50.
            var margin2 = margin * 2;
            var dialogX = Rectangle.X + Margin;
            var dialogY = Rectangle.Y + Margin;
            var dialogWidth = Rectangle.Width - margin2;
            var dialogHeight = Rectangle.Height - margin2;
            var captionX = dialogX;
            var captionY = dialogY - 50;
            var captionWidth = dialogWidth / 2;
            var captionHeight = 50;

            DialogName = name + ".Dialog";
            CaptionName = name + ".Caption";

            // Both children are created visible but sit under a container that starts hidden,
            // which Show turns on. Within the container the caption has order 1 and the dialog
            // order 0.
            Context.AddInstruction(
                InstructionFactory.Sequential(
                    InstructionFactory.ElementAddition(ElementType.Container, name),
                    InstructionFactory.Visibility(name, false),
                    InstructionFactory.Order(name, order),

                    InstructionFactory.ElementAddition(ElementType.Dialog, CaptionName, name),
                    InstructionFactory.Visibility(CaptionName, true),
                    InstructionFactory.Position(CaptionName, captionX, captionY),
                    InstructionFactory.Size(CaptionName, captionWidth, captionHeight),
                    InstructionFactory.DialogMargin(CaptionName, 20, 5, 5, 0),
                    InstructionFactory.Order(CaptionName, 1),

                    InstructionFactory.ElementAddition(ElementType.Dialog, DialogName, name),
                    InstructionFactory.Visibility(DialogName, true),
                    InstructionFactory.Position(DialogName, dialogX, dialogY),
                    InstructionFactory.Size(DialogName, dialogWidth, dialogHeight),
                    InstructionFactory.DialogMargin(DialogName, 20, 10, 20, 10),
                    InstructionFactory.Order(DialogName, 0),

                    InstructionFactory.None()));
        }

        /// <summary>
        /// A null or empty name hides the caption rather than showing an empty one. A given voice
        /// starts in parallel with the display sequence and is stopped after the reaction wait. A
        /// null voice turns both sound slots into None.
        /// </summary>
        public void Show(string name, string message, int waitDuration, string voice = null)
        {
            var caption =
                string.IsNullOrEmpty(name) ? // 名前がない場合は秘匿されているということ
                InstructionFactory.Visibility(CaptionName, false) :
                InstructionFactory.Sequential(
                    InstructionFactory.Visibility(CaptionName, true),
                    InstructionFactory.DialogMessage(CaptionName, name));

            Context.AddInstruction(
                 InstructionFactory.Parallel(
                    InstructionFactory.Sequential(
                        InstructionFactory.Visibility(Name, true),
                        caption,
                        InstructionFactory.DialogMessage(DialogName, message, waitDuration),
                        InstructionFactory.WaitReaction(),
                        voice != null ? InstructionFactory.StopSound(voice) : InstructionFactory.None()),
                    voice != null ? InstructionFactory.PlaySound(voice) : InstructionFactory.None()));
        }

        /// <summary>
        /// The SetCaption methods mirror the inherited setters but always target the caption
        /// dialog.
        /// </summary>
        public void SetCaptionFont(int fontSize)
        {
            Context.AddInstruction(InstructionFactory.DialogFont(CaptionName, fontSize));
        }

        public void SetCaptionTextColor(Color color)
        {
            Context.AddInstruction(InstructionFactory.DialogTextColor(CaptionName, color));
        }

        public void SetCaptionTextAlignment(PrimitiveTypes::HorizontalAlignment horizontalAlignment, PrimitiveTypes::VerticalAlignment verticalAlignment)
        {
            Context.AddInstruction(InstructionFactory.DialogTextAlignment(CaptionName, horizontalAlignment, verticalAlignment));
        }

        public void SetCaptionBackground(string backgroundImage, Color color)
        {
            Context.AddInstruction(InstructionFactory.DialogBackground(CaptionName, backgroundImage, color));
        }
    }
}

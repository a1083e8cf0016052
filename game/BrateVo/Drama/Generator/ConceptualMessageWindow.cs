/*
 * A single dialog window inset inside its rectangle. The constructor queues its creation in a
 * hidden state. Show queues making it visible, writing a message and waiting for a reaction, with
 * an optional voice playing alongside.
 */
namespace BrateVo.Drama.Generator
{
    public class ConceptualMessageWindow : ConceptualWindow
    {
        public int Margin { get; }

        public ConceptualMessageWindow(string name, InstructionBuildingContext context, Rectangle rectangle, int margin, int order = MessageWindowOrderOffset)
            : base(name, context, rectangle)
        {
            Margin = margin;

            // Example: Rectangle X=0, Y=400, Width=800, Height=200 with margin 10 places the
            // dialog at (10, 410) with size 780x180.
            var margin2 = margin * 2;
            var x = Rectangle.X + Margin;
            var y = Rectangle.Y + Margin;
            var width = Rectangle.Width - margin2;
            var height = Rectangle.Height - margin2;

            Context.AddInstruction(
                InstructionFactory.Sequential(
                    InstructionFactory.ElementAddition(ElementType.Dialog, Name),
                    InstructionFactory.Visibility(Name, false),
                    InstructionFactory.Order(Name, order),
                    InstructionFactory.Position(Name, x, y),
                    InstructionFactory.Size(Name, width, height),
                    InstructionFactory.DialogMargin(Name, 20, 10, 20, 10),
                    InstructionFactory.None()));
        }

        /// <summary>
        /// Voice playback runs in parallel with the display sequence and is stopped after the
        /// reaction, so it ends when the reader reacts.
        /// </summary>
        public void Show(string message, int waitDuration, string voice = null)
        {
            Context.AddInstruction(
                 InstructionFactory.Parallel(
                    InstructionFactory.Sequential(
                        InstructionFactory.Visibility(Name, true),
                        InstructionFactory.DialogMessage(Name, message, waitDuration),
                        InstructionFactory.WaitReaction(),
                        voice != null ? InstructionFactory.StopSound(voice) : InstructionFactory.None()),
                    voice != null ? InstructionFactory.PlaySound(voice) : InstructionFactory.None()));
        }
    }
}

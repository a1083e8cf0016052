/*
 * A full-screen dialog for narration that starts fully transparent with centred text. Narrate
 * queues the first message while fading in. It then queues each further message followed by a wait
 * for reaction, and finally a fade-out.
 */
using System.Linq;

namespace BrateVo.Drama.Generator
{
    // ナレーション
    public class ConceptualNarration : ConceptualWindow
    {
        public ConceptualNarration(string name, InstructionBuildingContext context, int order = NarrationOrderOffset)
            : base(name, context, new Rectangle { X = 0, Y = 0, Width = context.Width, Height = context.Height })
        {
            // 非表示で作成
            Context.AddInstruction(
                InstructionFactory.Sequential(
                    InstructionFactory.ElementAddition(ElementType.Dialog, Name),
                    InstructionFactory.Opacity(Name, 0d),
                    InstructionFactory.Order(Name, order),
                    InstructionFactory.Position(Name, Rectangle.X, Rectangle.Y),
                    InstructionFactory.Size(Name, Rectangle.Width, Rectangle.Height),
                    InstructionFactory.DialogTextAlignment(Name, PrimitiveTypes.HorizontalAlignment.Center, PrimitiveTypes.VerticalAlignment.Center)));
        }

        public void Narrate(System.Collections.Generic.IEnumerable<string> messages, int messageWaitDuration, int fadeDuration)
        {
            // messages must hold at least one entry, since First throws on an empty sequence. A
            // single message produces an empty Sequential between the wait and the fade-out.
            var first = messages.First();

            Context.AddInstruction(InstructionFactory.Sequential(
                InstructionFactory.Parallel(
                    InstructionFactory.DialogMessage(Name, first, messageWaitDuration),
                    InstructionFactory.Opacity(Name, 1, fadeDuration)),
                InstructionFactory.WaitReaction(),
                InstructionFactory.Sequential(
                    messages.Skip(1).Select(x => InstructionFactory.Sequential(
                        InstructionFactory.DialogMessage(Name, x, messageWaitDuration, fadeDuration),
                        InstructionFactory.WaitReaction())).ToArray()),
                InstructionFactory.Opacity(Name, 0, fadeDuration)));
        }
    }
}

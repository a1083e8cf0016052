/*
 * Base for dialog-based elements: it adds a Rectangle and text and background setters, each of
 * which queues one instruction against DialogName.
 */
using PrimitiveTypes = BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.Generator
{
    public abstract class ConceptualWindow : ConceptualElement
    {
        public Rectangle Rectangle { get; }

        /// <summary>
        /// The constructor sets this to name by writing this class's own backing value. A subclass
        /// override, such as the one in ConceptualCaptionedMessageWindow, returns its own value
        /// instead, and the setters then address that element.
        /// </summary>
        protected virtual string DialogName { get; }

        public ConceptualWindow(string name, InstructionBuildingContext context, Rectangle rectangle)
            : base(name, context)
        {
            Rectangle = rectangle;
            DialogName = name;
        }

        // フォントを変更する
        public virtual void SetFont(int fontSize)
        {
            Context.AddInstruction(InstructionFactory.DialogFont(DialogName, fontSize));
        }

        // 文字色を変更する
        public virtual void SetTextColor(Color color)
        {
            Context.AddInstruction(InstructionFactory.DialogTextColor(DialogName, color));
        }

        // 文字位置を変更する
        public virtual void SetTextAlignment(PrimitiveTypes::HorizontalAlignment horizontalAlignment, PrimitiveTypes::VerticalAlignment verticalAlignment)
        {
            Context.AddInstruction(InstructionFactory.DialogTextAlignment(DialogName, horizontalAlignment, verticalAlignment));
        }

        // 背景をセットする
        public virtual void SetBackground(string backgroundImage, Color color)
        {
            Context.AddInstruction(InstructionFactory.DialogBackground(DialogName, backgroundImage, color));
        }
    }
}

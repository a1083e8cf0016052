/*
 * Lays out a vertical stack of selectable dialogs, one per BranchItem, and queues a single
 * instruction that shows them, waits for a choice, removes them and then loads a procedure. Each
 * item's dialog is placed inside Rectangle below the previous one, spaced by Margin.
 */
using System.Linq;

namespace BrateVo.Drama.Generator
{
    public class ConceptualBranch : ConceptualElement
    {
        public Rectangle Rectangle { get; }
        public int Margin { get; }

        public ConceptualBranch(string name, InstructionBuildingContext context, Rectangle rectangle, int margin) : base(name, context)
        {
            Margin = margin;
            Rectangle = rectangle;
        }

        /// <summary>
        /// Same as the other overload, with a null id passed on to WaitReaction.
        /// </summary>
        public void Branch(System.Collections.Generic.IEnumerable<BranchItem> items, int order = BranchOrderOffset)
        {
            Branch(null, items, order);
        }

        public void Branch(int? id, System.Collections.Generic.IEnumerable<BranchItem> items, int order = BranchOrderOffset)
        {
            // Element names are Name plus a 1-based index; for example, Name "Choice" with three
            // items gives Choice1, Choice2 and Choice3. names[i] pairs each item with its dialog
            // in every step below, so items must yield the same order each time it is enumerated.
            var names = Enumerable.Range(1, items.Count()).Select(x => Name + x).ToArray();

            Context.AddInstruction(
                InstructionFactory.Sequential(
                    // アイテムに応じた項目を設置して、重ねる
                    InstructionFactory.Parallel(
                        items.Select((x, i) => CreateBranchItem(x, i, names[i], order)).ToArray()),
                    // 項目それぞれに何かを選択させ、どれかしらを結果とする
                    InstructionFactory.WaitReaction(
                        id,
                        items.Select((x, i) => new SelectionItemLoadProcedure { ElementName = names[i], ProcedureName = x.SectionIdentifier, Id = x.BranchId }).ToArray()),
                    // 項目を消去して、リストを消し、
                    InstructionFactory.Parallel(
                        names.Select(x => InstructionFactory.ElementRemoves(x)).ToArray()),
                    // リストで選択した要素を起動する。
                    InstructionFactory.LoadProcedure()));
        }

        private Instruction CreateBranchItem(BranchItem item, int index, string name, int order)
        {
            // Every item gets the full inner width and a height of FontSize plus twice Margin, and
            // rows are stacked with Margin between them. Example: Rectangle X=100, Y=50,
            // Width=600, Margin=10, FontSize=24 gives width 580, height 44, x 110, and y 60 for
            // index 0 and 114 for index 1.
            var margin2 = Margin * 2;
            var width = Rectangle.Width - margin2;
            var height = (item.FontSize + margin2);
            var x = Rectangle.X + Margin;
            var y = Rectangle.Y + Margin + (height + Margin) * index;
            
            // Every item dialog gets the same order value. All visual settings come from the item
            // except the fixed 20/10/20/10 dialog margin.
            return InstructionFactory.Sequential(
                InstructionFactory.ElementAddition(ElementType.Dialog, name),
                InstructionFactory.DialogBackground(name, item.BackgroundImage, item.BackgroundColor),
                InstructionFactory.DialogTextColor(name, item.TextColor),
                InstructionFactory.DialogFont(name, item.FontSize),
                InstructionFactory.DialogTextAlignment(name, item.HorizontalTextAlignment, item.VerticalTextAlignment),
                InstructionFactory.Order(name, order),
                InstructionFactory.Position(name, x, y),
                InstructionFactory.Size(name, width, height),
                InstructionFactory.DialogMargin(name, 20, 10, 20, 10),
                InstructionFactory.DialogMessage(name, item.Description),
                InstructionFactory.Visibility(name, true));
        }
    }
}

/*
 * Base for named screen elements that queue instructions into a shared InstructionBuildingContext
 * instead of acting directly. Each call only appends instructions addressed by Name to that
 * context.
 */
namespace BrateVo.Drama.Generator
{
    public abstract class ConceptualElement
    {
        /// <summary>
        /// Default order values that subclasses pass for each element kind, for example 200 for
        /// message windows, 1000 for branch items and 2000 for narration.
        /// </summary>
        protected const int BackgroundOrderOffset = 0;
        protected const int ActorOrderOffset = 100;
        protected const int MessageWindowOrderOffset = 200;
        protected const int CaptionOrderOffset = 300;
        protected const int BranchOrderOffset = 1000;
        protected const int NarrationOrderOffset = 2000;

        public string Name { get; }
        public InstructionBuildingContext Context { get; }

        // コンストラクタ
        public ConceptualElement(string name, InstructionBuildingContext context)
        {
            Name = name;
            Context = context;
        }

        public virtual void SetVisibility(bool isVisibyle)
        {
            Context.AddInstruction(InstructionFactory.Visibility(Name, isVisibyle));
        }

        // 揺れる
        public virtual void Shake(double distance, bool isWaitReactionAfterEffect = false, int duration = 0)
        {
            // When isWaitReactionAfterEffect is set, a WaitReaction follows the effect as a
            // separately queued instruction. Fade below follows the same pattern.
            Context.AddInstruction(InstructionFactory.Shake(Name, distance, duration));

            if (isWaitReactionAfterEffect)
            {
                Context.AddInstruction(InstructionFactory.WaitReaction());
            }
        }

        // ふぇいと
        public virtual void Fade(double opacity, bool isWaitReactionAfterEffect = false, int duration = 0)
        {
            Context.AddInstruction(InstructionFactory.Fade(Name, opacity, duration));

            if (isWaitReactionAfterEffect)
            {
                Context.AddInstruction(InstructionFactory.WaitReaction());
            }
        }
    }
}

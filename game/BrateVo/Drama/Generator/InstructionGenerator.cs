/*
 * Template that turns source items into instructions through one reused context, created by
 * CreateInstructionBuildingContext during construction. The initialization instruction is built
 * once, lazily, from Initialize. Each Generate call then runs BeginGenerate, the per-item Generate
 * for every source item and EndGenerate, and returns Context.Build() of what they queued.
 */
using System.Collections.Generic;

namespace BrateVo.Drama.Generator
{
    public abstract class InstructionGenerator<TSource, TContext>
        where TContext : InstructionBuildingContext
    {
        private Instruction _initializationInstruction;

        public int Width { get; private set; }
        public int Height { get; private set; }

        protected TContext Context { get; }

        public Instruction InitializationInstruction
        {
            get
            {
                // Built on first access or on the first Generate, whichever comes first, and then
                // cached. Build clears the context, so Initialize's instructions never appear in a
                // Generate result.
                if (_initializationInstruction == null)
                {
                    Initialize(Context);
                    _initializationInstruction = Context.Build();
                }

                return _initializationInstruction;
            }
        }

        public InstructionGenerator(int width, int height)
        {
            // Width and Height are set before CreateInstructionBuildingContext runs, so an
            // override can read them.
            Width = width;
            Height = height;
            Context = CreateInstructionBuildingContext();
        }

        protected abstract TContext CreateInstructionBuildingContext();

        public Instruction Generate(TSource source)
        {
            // Wraps the single item in a one-element array.
            return Generate(new TSource[] { source });
        }

        public Instruction Generate(IEnumerable<TSource> source)
        {
            // Same lazy initialization as the property; it splits Initialize's output off before
            // generation starts.
            if (_initializationInstruction == null)
            {
                Initialize(Context);
                _initializationInstruction = Context.Build();
            }

            BeginGenerate(Context);

            foreach (var item in source)
            {
                Generate(item, Context);
            }

            EndGenerate(Context);

            return Context.Build();
        }

        protected virtual void Initialize(TContext context)
        {
        }

        protected virtual void BeginGenerate(TContext context)
        {
        }

        protected virtual void EndGenerate(TContext context)
        {
        }

        protected abstract void Generate(TSource source, TContext context);
    }
}

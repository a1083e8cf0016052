/*
 * Groups several ContinualInstructions so that one Update call advances them all and one Dispose
 * disposes them all. Finished children are dropped at the start of each Update.
 */
using System;
using System.Collections.Generic;

namespace WelneLio.Updatables
{
    public class CompositeInstruction : ContinualInstruction
    {
        private List<ContinualInstruction> _instructions = new List<ContinualInstruction>();

        public CompositeInstruction(params ContinualInstruction[] instructions)
        {
            // A null array makes AddRange throw ArgumentNullException.
            _instructions.AddRange(instructions);
        }

        public override void Dispose()
        {
            if (IsDisposed) return;

            base.Dispose();
            _instructions.ForEach(x => { if (!x.IsDisposed) x.Dispose(); });
            _instructions.Clear();
        }

        public override void Update(in UpdateTime time)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }

            var instructions = _instructions;

            //現状、減り続けるので減算はループに入る前に1回だけ行う
            instructions.RemoveAll(x => x.IsDisposed);

            // The count is taken once, so children added during this loop are first updated on the
            // next Update.
            var count = instructions.Count;
            for (int i = 0; i < count; i++)
            {
                var item = instructions[i];
                if (item.IsDisposed) continue;
                item.Update(time);
                // A child can dispose this composite, which clears the list; the break stops the
                // loop from indexing into the emptied list.
                if (IsDisposed) break;
            }
        }

        public void Add(ContinualInstruction instruction)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }

            _instructions.Add(instruction);
        }
    }
}

/*
 * Collects instructions from the screen-level methods here and from ConceptualElement subclasses,
 * grouping them into batches that Build turns into one instruction. AddInstruction appends to a
 * pending list, and Submit closes that list into a batch. Build submits any remainder, plays each
 * batch as a Sequential and runs all batches in Parallel, then empties both lists. Order therefore
 * matters within a batch, while separate batches run side by side.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.Drama.Generator
{
    public abstract class InstructionBuildingContext
    {
        /// <summary>
        /// Guards both lists in AddInstruction, Submit and the clearing in Build.
        /// </summary>
        private object _lockObject = new object();
        private readonly List<Instruction> _instructions = new List<Instruction>();
        /// <summary>
        /// Each entry is one submitted batch, kept in submission order.
        /// </summary>
        private readonly List<Instruction[]> _submittedInstructions = new List<Instruction[]>();

        public abstract IEnumerable<ConceptualElement> Elements { get; }

        public int Width { get; }
        public int Height { get; }

        public InstructionBuildingContext(int width, int height)
        {
            Width = width;
            Height = height;

            // Queued before InitializeElements, so the transparent background colour and zero
            // image opacity come first in the first batch.
            AddInstruction(
                InstructionFactory.Sequential(
                    InstructionFactory.BackgroundColor(new Color(0, 0, 0, 0), 0),
                    InstructionFactory.BackgroundImageOpacity(0, 0)));

            // Called from the base constructor before any derived constructor body has run.
            // Overrides can therefore rely only on what the base has already set, such as Width,
            // Height and the context itself.
            InitializeElements();
        }

        protected abstract void InitializeElements();

        public void ShakeDisplay(double distance, bool isWaitReactionAfterEffect = false, int duration = 0)
        {
            AddInstruction(InstructionFactory.Shake(distance, duration));
            
            if(isWaitReactionAfterEffect)
            {
                AddInstruction(InstructionFactory.WaitReaction());
            }
        }

        public void FadeDisplay(double value, bool isWaitReactionAfterEffect = false, int duration = 0)
        {
            AddInstruction(InstructionFactory.Fade(value, duration));
            
            if(isWaitReactionAfterEffect)
            {
                AddInstruction(InstructionFactory.WaitReaction());
            }
        }

        public void SetBackgroundColor(Color color, int duration = 0)
        {
            AddInstruction(InstructionFactory.BackgroundColor(color, duration));
        }

        public void SetBackgroundImage(string image, int duration = 0)
        {
            if (image != null)
            {
                // With an image, the current image fades out over half the duration, the new image
                // is swapped in, and it fades in over the other half. Integer division drops the
                // remainder, so duration 5 gives halves of 2 and 2. For duration 0 or 1 the half
                // is 0, so the fade-out step becomes None and the image changes at once.
                var harfDuration = (int)(duration / 2);
                AddInstruction(
                    InstructionFactory.Sequential(
                        harfDuration == 0 ? InstructionFactory.None() : InstructionFactory.BackgroundImageOpacity(0, harfDuration),
                        InstructionFactory.BackgroundImage(image),
                        InstructionFactory.BackgroundImageOpacity(1, harfDuration)));
            }
            else
            {
                // With a null image, the current one fades out over the whole duration and is then
                // cleared.
                AddInstruction(
                    InstructionFactory.Sequential(
                        InstructionFactory.BackgroundImageOpacity(0, duration),
                        InstructionFactory.BackgroundImage(null)));
            }
        }

        /// <summary>
        /// Music and sound calls are wrapped in Async, unlike the display effects above, which are
        /// queued directly.
        /// </summary>
        public void PlayMusic(string audio, int? loopCount = null, double? volume = null, int fadeDuration = 0)
        {
            AddInstruction(
                InstructionFactory.Async(
                    InstructionFactory.PlayBgm(audio, loopCount, volume, fadeDuration)));
        }

        public void StopMusic(int fadeDuration = 0)
        {
            AddInstruction(InstructionFactory.Async(InstructionFactory.StopBgm(fadeDuration)));
        }

        public void PlaySound(string audio, int? loopCount = null, double? volueme = null, int fadeDuration = 0)
        {
            AddInstruction(
                InstructionFactory.Async(
                    InstructionFactory.PlaySound(audio, loopCount, volueme, fadeDuration)));
        }

        public void StopSound(string audio, int fadeDuration = 0)
        {
            AddInstruction(InstructionFactory.Async(InstructionFactory.StopSound(audio, fadeDuration)));
        }

        public void StopAllSounds(int fadeDuration = 0)
        {
            AddInstruction(InstructionFactory.Async(InstructionFactory.StopAllSounds(fadeDuration)));
        }

        public void Exit()
        {
            AddInstruction(InstructionFactory.Exit());
        }

        public void LoadSection(string sectionIdentifier)
        {
            AddInstruction(InstructionFactory.LoadProcedure(sectionIdentifier));
        }

        public void Submit()
        {
            // Does nothing when no instructions are pending, so no empty batch is ever added.
            if (_instructions.Any())
            {
                lock (_lockObject)
                {
                    // The array copy is taken before Clear, so the batch keeps its instructions.
                    _submittedInstructions.Add(_instructions.ToArray());
                    _instructions.Clear();
                }
            }
        }

        internal protected void AddInstruction(Instruction instruction)
        {
            lock (_lockObject)
            {
                _instructions.Add(instruction);
            }
        }

        internal Instruction Build()
        {
            // Pending instructions become a final batch first, so callers need not call Submit
            // before Build. Example: adding A and B, calling Submit, then adding C and calling
            // Build gives Parallel(Sequential(A, B), Sequential(C)).
            Submit();

            var result = InstructionFactory.Parallel(_submittedInstructions.Select(x => InstructionFactory.Sequential(x)).ToArray());

            // Both lists are emptied, so the next Build starts from nothing. The returned
            // instruction is the only remaining record of these batches.
            lock (_lockObject)
            {
                _submittedInstructions.Clear();
                _instructions.Clear();
            }

            return result;
        }
    }
}

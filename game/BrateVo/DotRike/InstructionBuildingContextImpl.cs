/*
 * Lays out the conceptual screen elements for a drama and adds focus instructions to the context.
 * InitializeElements derives three portraits, a message window, a branch area and a narration from
 * Width and Height, and stores them in properties. Elements and Portraits read those properties,
 * and Focus depends on the portraits having been set.
 */
using BrateVo.Drama;
using GeneratedCommon.Drama;
using BrateVo.Drama.Generator;
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
    public class InstructionBuildingContextImpl : InstructionBuildingContext
    {
        public ConceptualPortrait LeftPortrait { get; private set; }
        public ConceptualPortrait CenterPortrait { get; private set; }
        public ConceptualPortrait RightPortrait { get; private set; }
        public ConceptualBranch Branch { get; private set; }

        /// <summary>
        /// Yields the Left, Center and Right portraits, then the message window and the narration,
        /// in that order; Branch is not included.
        /// </summary>
        public override IEnumerable<ConceptualElement> Elements
        {
            get
            {
                foreach (var actor in Portraits)
                {
                    yield return actor;
                }

                yield return MessageWindow;
                yield return Narration;
            }
        }

        /// <summary>
        /// Yields exactly three values in Left, Center, Right order, and these are null until
        /// InitializeElements has run.
        /// </summary>
        public IEnumerable<ConceptualPortrait> Portraits
        {
            get
            {
                yield return LeftPortrait;
                yield return CenterPortrait;
                yield return RightPortrait;
            }
        }

        public ConceptualCaptionedMessageWindow MessageWindow { get; private set; }

        public ConceptualNarration Narration { get; private set; }

        public InstructionBuildingContextImpl(int width, int height) : base(width, height)
        {
        }

        protected override void InitializeElements()
        {
            var screenWith = Width;
            var screenHeight = Height;
            // Each portrait is 30% of the width and half of the height, with its bottom edge 64
            // units above the screen bottom; for example, a 1280x720 screen gives 384x360
            // portraits at Y 296.
            var actorWidth = (int)(screenWith * 0.3);
            var actorHeight = (int)(screenHeight * 0.5);
            var actorY = screenHeight - actorHeight - 64;

            // Covers every PortraitAlignment value. A value other than Left, Center or Right gets
            // the right-edge X, and SetPortrait then discards it.
            var alignments =
                from x in ((PortraitAlignment[])System.Enum.GetValues(typeof(PortraitAlignment)))
                select x;

            foreach (PortraitAlignment alignment in alignments)
            {
                // The id comes from the enum name, giving "LeftPortrait", "CenterPortrait" or
                // "RightPortrait".
                var id = $"{alignment}Portrait";
                // Left sits at X 0, Center in the middle and Right at the right edge.
                var x = alignment switch
                {
                    PortraitAlignment.Left => 0,
                    PortraitAlignment.Center => (screenWith - actorWidth) / 2,
                    _ => screenWith - actorWidth
                };
                var area = new Rectangle() { X = x, Y = actorY, Width = actorWidth, Height = actorHeight };
                var actor = new ConceptualPortrait(id, this, area, alignment, 100);
                SetPortrait(alignment, actor);
            }

            // The window is fixed at 640x200, centred horizontally, with its bottom 64 units above
            // the screen bottom; at 1280x720 its X is 320 and its Y is 456. A screen narrower than
            // 640 gives a negative X.
            var windowWidth = 640;
            var windowHeight = 200;
            var windowX = (Width - windowWidth) / 2;
            var windowY = screenHeight - windowHeight - 64;
            var windowArea = new Rectangle()
            {
                X = windowX,
                Y = windowY,
                Width = windowWidth,
                Height = windowHeight,
            };
            // The last argument is always 200, from the constant 800 times 0.25, whatever the
            // screen width.
            MessageWindow = new ConceptualCaptionedMessageWindow("MessageWindow", this, windowArea, 0, (int)(800 * 0.25));

            var mainArea = new Rectangle() { X = 0, Y = 0, Width = screenWith, Height = screenHeight };
            // The branch area covers the whole screen.
            Branch = new ConceptualBranch("Branch", this, mainArea, 20);
            Narration = new ConceptualNarration("Narration", this, 2000);
        }

        /// <summary>
        /// Any alignment other than Left, Center or Right returns null.
        /// </summary>
        public ConceptualPortrait GetPortrait(PortraitAlignment alignment)
        {
            switch (alignment)
            {
                case PortraitAlignment.Left:
                    return LeftPortrait;
                case PortraitAlignment.Center:
                    return CenterPortrait;
                case PortraitAlignment.Right:
                    return RightPortrait;
                default:
                    return null;
            }
        }

        private void SetPortrait(PortraitAlignment alignment, ConceptualPortrait actor)
        {
            switch (alignment)
            {
                case PortraitAlignment.Left:
                    this.LeftPortrait = actor;
                    break;
                case PortraitAlignment.Center:
                    this.CenterPortrait = actor;
                    break;
                case PortraitAlignment.Right:
                    this.RightPortrait = actor;
                    break;
            }
        }

        /// <summary>
        /// Adds a single parallel instruction that focuses the chosen portrait and unfocuses the
        /// other two at the same time; for example, Center focuses CenterPortrait while Left and
        /// Right unfocus. The alignment must be Left, Center or Right, and the elements must
        /// already be initialized, because the portrait returned by GetPortrait is used directly.
        /// </summary>
        internal void Focus(PortraitAlignment alignmment)
        {
            var focusedPortraits = GetPortrait(alignmment);
            AddInstruction(BrateVo.Drama.InstructionFactory.Parallel(new[]
            {
                focusedPortraits.Focus()
            }.Concat(
                from x in Portraits
                where x != focusedPortraits
                select x.Unfocus()).ToArray()));
        }
    }
}

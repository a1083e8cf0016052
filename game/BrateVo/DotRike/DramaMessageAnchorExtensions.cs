/*
 * Splits a nine-position message anchor into its column and its row, giving separate horizontal
 * and vertical alignments. Used together, the two methods recover the anchor's position:
 * LowerRight becomes Right and Bottom, and UpperCenter becomes Center and Top. Any value outside
 * the nine named anchors yields Left and Top, so an unknown anchor lands in the upper-left corner.
 */
using BrateVo.Drama.Generator;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.DotRike
{
    static class DramaMessageAnchorExtensions
    {
        /// <summary>
        /// The column of the anchor decides the horizontal alignment: Left, Center or Right,
        /// whatever the row; for example, MiddleLeft and LowerLeft both give Left. An unlisted
        /// anchor falls back to Left.
        /// </summary>
        public static HorizontalAlignment ToHorizontalAlignment(this DramaMessageAnchor anchor) => anchor switch
        {
            DramaMessageAnchor.UpperLeft => HorizontalAlignment.Left,
            DramaMessageAnchor.MiddleLeft => HorizontalAlignment.Left,
            DramaMessageAnchor.LowerLeft => HorizontalAlignment.Left,
            DramaMessageAnchor.UpperCenter => HorizontalAlignment.Center,
            DramaMessageAnchor.MiddleCenter => HorizontalAlignment.Center,
            DramaMessageAnchor.LowerCenter => HorizontalAlignment.Center,
            DramaMessageAnchor.UpperRight => HorizontalAlignment.Right,
            DramaMessageAnchor.MiddleRight => HorizontalAlignment.Right,
            DramaMessageAnchor.LowerRight => HorizontalAlignment.Right,
            _ => HorizontalAlignment.Left
        };

        /// <summary>
        /// The row of the anchor decides the vertical alignment: Upper is Top, Middle is Center,
        /// Lower is Bottom; an unlisted anchor falls back to Top.
        /// </summary>
        public static VerticalAlignment ToVerticalAlignment(this DramaMessageAnchor anchor) => anchor switch
        {
            DramaMessageAnchor.UpperLeft => VerticalAlignment.Top,
            DramaMessageAnchor.MiddleLeft => VerticalAlignment.Center,
            DramaMessageAnchor.LowerLeft => VerticalAlignment.Bottom,
            DramaMessageAnchor.UpperCenter => VerticalAlignment.Top,
            DramaMessageAnchor.MiddleCenter => VerticalAlignment.Center,
            DramaMessageAnchor.LowerCenter => VerticalAlignment.Bottom,
            DramaMessageAnchor.UpperRight => VerticalAlignment.Top,
            DramaMessageAnchor.MiddleRight => VerticalAlignment.Center,
            DramaMessageAnchor.LowerRight => VerticalAlignment.Bottom,
            _ => VerticalAlignment.Top
        };
    }
}

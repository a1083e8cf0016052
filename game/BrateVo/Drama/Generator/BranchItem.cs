/*
 * Plain data for one branch choice: the text shown, the section it leads to, an optional id, and
 * the font, colour, background and alignment settings for its dialog.
 */
using PrimitiveTypes = BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.Generator
{
    public class BranchItem
    {
        public int? BranchId { get; set; }
        public string Description { get; set; }
        public string SectionIdentifier { get; set; }
        public int FontSize { get; set; }
        public Color TextColor { get; set; }
        public string BackgroundImage { get; set; }
        public Color BackgroundColor { get; set; }
        public PrimitiveTypes::HorizontalAlignment HorizontalTextAlignment { get; set; }
        public PrimitiveTypes::VerticalAlignment VerticalTextAlignment { get; set; }
    }
}

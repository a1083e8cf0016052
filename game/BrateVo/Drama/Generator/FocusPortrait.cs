/*
 * Plain data pairing a portrait alignment with a name.
 */
namespace BrateVo.Drama.Generator
{
    public class FocusPortrait
    {
        public GeneratedCommon.Drama.PortraitAlignment Alignment { get; set; }
        public string Name { get; set; }
    }
}

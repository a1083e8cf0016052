namespace BrateVo.DotRike
{
    public partial class TipsInterruptionData
    {
    }
}

namespace BrateVo.DotRike
{
    public partial class TrapInterruptionData
    {
    }
}

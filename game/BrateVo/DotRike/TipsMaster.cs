namespace BrateVo.DotRike
{
    partial class TipsMaster
    {
    }
}

namespace BrateVo.DotRike
{
    public partial class SyncResult
    {
    }
}

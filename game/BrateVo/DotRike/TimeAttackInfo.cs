using BrateVo.Drama;

namespace BrateVo.DotRike
{
    public partial class TimeAttackInfo
    {
    }
}

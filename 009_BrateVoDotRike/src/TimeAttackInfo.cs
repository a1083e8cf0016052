using BrateVo.Drama;
using OcRx;

namespace BrateVo.DotRike
{
    public partial class TimeAttackInfo
    {
    }
}

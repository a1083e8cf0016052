/*
 * Multiplies an action's optional duration by 1000 and truncates it to an int, using the default
 * when unset.
 */
using BrateVo.Drama.Generator;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.DotRike
{
    static class DramaActionExtensions
    {
        internal static int GetActionDuration(this DramaAction action, double defaultValue = 0d) => (int)((action.Duration ?? defaultValue) * 1000);
    }
}

/*
 * Multiplies a message's optional wait duration by 1000 and truncates it to an int; for example,
 * 1.5 gives 1500.
 */
using GeneratedCommon.Drama;
using BrateVo.Drama.Generator;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.DotRike
{
    static class DramaMessageExtensions
    {
        internal static int GetMessageDuration(this DramaMessage message, double defaultValue = 0d) => (int)((message.WaitDuration ?? defaultValue) * 1000);
    }
}

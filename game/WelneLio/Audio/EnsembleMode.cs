/*
 * Eight distinct modes, plus two aliases that reuse the values of ReplaceInCategory and None.
 */
namespace WelneLio.Audio
{
    public enum EnsembleMode
    {
        None,
        Ignore,
        IgnoreInCategory,
        Replace,
        ReplaceInCategory,
        IgnoreOrReplaceInCategory,
        Rewind,
        RewindInCategory,
        // The names the drama player uses.
        ExclusiveByCategory = ReplaceInCategory,
        Overlap = None,
    }
}

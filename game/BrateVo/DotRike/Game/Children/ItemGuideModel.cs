namespace BrateVo.DotRike.Game.Children
{
    /// <summary>
    /// The item guide's child model; it holds no state of its own yet.
    /// </summary>
    public class ItemGuideModel : ChildModelBase
    {
    }
}

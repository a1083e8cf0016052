using System.Collections.Generic;

namespace BrateVo.DotRike.Game.Children
{
    /// <summary>
    /// Base of GameModel's children: each reaches the game state through its Parent.
    /// </summary>
    public abstract class ChildModelBase
    {
        public GameModel Parent { get; private set; }

        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Sets Parent on every child first, then initializes each, so a child's Initialize can
        /// already reach its siblings through Parent.
        /// </summary>
        public static IEnumerable<ChildModelBase> Initialize(GameModel parent, params ChildModelBase[] children)
        {
            foreach (var child in children) child.Parent = parent;
            foreach (var child in children) child.Initialize();
            return children;
        }
    }
}

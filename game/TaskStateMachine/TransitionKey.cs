namespace TaskStateMachine
{
    /// <summary>
    /// What a state returns: a state id to push (an int converts to a key), PageBack to pop the
    /// current state, a group to switch to, or None to stay.
    /// </summary>
    public sealed record TransitionKey
    {
        private enum Kind { None, PageBack, State, Group }

        private readonly Kind _kind;

        public int StateId { get; }

        public string GroupKey { get; }

        private TransitionKey(Kind kind, int stateId = 0, string groupKey = null)
        {
            _kind = kind;
            StateId = stateId;
            GroupKey = groupKey;
        }

        public static readonly TransitionKey None = new TransitionKey(Kind.None);

        public static readonly TransitionKey PageBack = new TransitionKey(Kind.PageBack);

        public static TransitionKey ToGroup(string groupKey) => new TransitionKey(Kind.Group, groupKey: groupKey);

        public static implicit operator TransitionKey(int stateId) => new TransitionKey(Kind.State, stateId);

        internal bool IsState => _kind == Kind.State;

        internal bool IsGroup => _kind == Kind.Group;
    }
}

namespace TaskStateMachine
{
    /// <summary>
    /// The end of a run that moves to another page group, named by Key.
    /// </summary>
    public class GroupTransition
    {
        public string Key { get; }

        public GroupTransition(string key)
        {
            Key = key;
        }
    }
}

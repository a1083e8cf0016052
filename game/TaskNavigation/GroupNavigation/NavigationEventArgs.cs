namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// A page and its data context; NewGroupKey names the group that comes next when the last page
    /// of a group is disposed.
    /// </summary>
    public class NavigationEventArgs
    {
        public object Page { get; }
        public object DataContext { get; }
        public string NewGroupKey { get; }

        public NavigationEventArgs(object page, object dataContext, string newGroupKey = null)
        {
            Page = page;
            DataContext = dataContext;
            NewGroupKey = newGroupKey;
        }
    }
}

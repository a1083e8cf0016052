using System;

namespace TaskNavigation.Navigation
{
    /// <summary>
    /// A navigation that cannot go on: the main scene or a page is missing.
    /// </summary>
    public class NavigationUnrecoverableException : Exception
    {
        public NavigationUnrecoverableException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}

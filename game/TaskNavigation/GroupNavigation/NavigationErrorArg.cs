using System;
using System.Collections.Generic;

namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// A navigation error, with the group it happened in and the state stack it had reached (null
    /// when unknown).
    /// </summary>
    public class NavigationErrorArg
    {
        public Exception Exception { get; }
        public string GroupKey { get; }
        public IEnumerable<int> StateStack { get; }

        public NavigationErrorArg(Exception exception, string groupKey, IEnumerable<int> stateStack)
        {
            Exception = exception;
            GroupKey = groupKey;
            StateStack = stateStack;
        }
    }
}

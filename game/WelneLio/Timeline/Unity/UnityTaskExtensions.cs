using System;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;

namespace WelneLio.Timeline.Unity
{
    public static class UnityTaskExtensions
    {
        /// <summary>
        /// Like Then, but the continuation is skipped once owner has been destroyed.
        /// </summary>
        public static Task Then(this Task task, Action<Task> continuation, UnityEngine.Object owner)
            => task.Then(t => { if (owner != null) continuation(t); });
    }
}

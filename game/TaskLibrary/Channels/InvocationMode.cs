/*
 * Lists two invocation modes, Sequential and Parallel.
 */
namespace TaskLibrary.Channels
{
    public enum InvocationMode
    {
        Sequential,
        Parallel,
    }
}

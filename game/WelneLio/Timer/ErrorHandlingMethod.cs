namespace WelneLio.Timer
{
    /// <summary>
    /// Choices on error: ignore it, retry, or end.
    /// </summary>
    public enum ErrorHandlingMethod
    {
        Ignore,
        Retry,
        End
    }
}

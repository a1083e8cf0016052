namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// 表示中のページを同じ型への遷移で再利用しないページの目印です(ICacheablePageなら再利用します)
    /// </summary>
    public interface INonrecyclablePage
    {
    }
}

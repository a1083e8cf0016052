namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// キャッシュ機能付きの画面Prefabを制御するインターフェイス
    /// Pageと同じ階層に使用する場合専用です.
    /// </summary>
    public interface ICacheablePage
    {
        /// <summary>
        /// キャッシュ直前の処理を書くイベント
        /// </summary>
        void OnCaching();

        /// <summary>
        /// キャッシュ直後の処理を書くイベント
        /// </summary>
        void OnCached();

        /// <summary>
        /// 再利用されたときの処理を書くイベント
        /// </summary>
        void OnRecycled();
    }
}

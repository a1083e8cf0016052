/*
 * Steps a paging source's Page forward or back, clamped to 1..ItemsSource.Count. For example, Page
 * 3 plus 5 with Count 6 gives 6.
 */
namespace WelneLio.UI.Controls
{
    using System;

    public class PagerControl<TItem> : CommonView
    {
        public IPagingDataSource<TItem> ItemsSource { get; set; }

        protected void MoveNext(int page)
        {
            ItemsSource.Page = Math.Min(ItemsSource.Count, ItemsSource.Page + page);
        }
        
        protected void MovePrevious(int page)
        {
            ItemsSource.Page = Math.Max(1, ItemsSource.Page - page);
        }
    }
}

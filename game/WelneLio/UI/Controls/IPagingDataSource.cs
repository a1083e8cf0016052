/*
 * Paged item source with a settable current page and a count.
 */
using System.Collections.Generic;

namespace WelneLio.UI.Controls
{
    public interface IPagingDataSource<TItem>
    {
        IEnumerable<TItem> Items { get; }
        int Page { get; set; }
        int Count { get; }
    }
}

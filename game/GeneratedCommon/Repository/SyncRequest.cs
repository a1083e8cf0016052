/*
 * Response contracts for sync: one exposes difference items, one exposes data items, and one
 * exposes a sync result of a generic type.
 */
using System.Collections.Generic;
using GeneratedCommon.Api;

namespace GeneratedCommon.Repository
{
    public interface ISyncDifferenceResponse
    {
        IEnumerable<SyncDifferenceItem> Items { get; }
    }

    public interface ISyncDataResponse
    {
        IEnumerable<SyncDataItem> Items { get; }
    }

    public interface ISyncResultResponse<TSyncResult>
    {
        TSyncResult SyncResult { get; }
    }
}

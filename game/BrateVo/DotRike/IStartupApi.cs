/*
 * Declares startup calls; GetDateTimeNowAsync and GetMasterVersionAsync take only an optional
 * cancellation token, while the other two also need a request object.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 起動時 API
	/// </summary>
	public interface IStartupApi
	{
		Task<GetServerUrlResponse> GetServerUrlAsync(GetServerUrlRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetDateTimeNowResponse> GetDateTimeNowAsync(CancellationToken ct = default(CancellationToken));
		Task<GetResourceSettingResponse> GetResourceSettingAsync(GetResourceSettingRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetMasterVersionResponse> GetMasterVersionAsync(CancellationToken ct = default(CancellationToken));
	}
}

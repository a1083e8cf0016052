/*
 * Adds option-based shortcuts over IMasterApi. Each of the 27 methods wraps a GetMastersOption in
 * the matching per-table request object and forwards it, with the cancellation token, to the
 * interface's request-taking method of the same name. Nothing is awaited or transformed, so the
 * returned task is the interface's own task. Any exception the call throws before returning a task
 * reaches the caller directly.
 */
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Instance methods win over extension methods during lookup, so each inner call binds to the
    /// IMasterApi member that takes a request object, not back to these shortcuts. As a result, no
    /// method here recurses.
    /// </summary>
    public static class IMasterApiExtensions
    {
        /// <summary>
        /// Leaving option out passes null into the request constructor, and omitting ct uses
        /// CancellationToken.None, which never cancels. A null api throws NullReferenceException at
        /// the forwarded call, because the interface member is invoked on it.
        /// </summary>
        public static Task<GetAliasMastersResponse> GetAliasMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            // A fresh request is built on every call, so nothing is cached between calls at this
            // layer.
            return api.GetAliasMastersAsync(new GetAliasMastersRequest(option), ct);
        }
        /// <summary>
        /// Because option comes before ct, a caller who wants only a token must name it, as in
        /// GetBonusAbilityLotteryMastersAsync(ct: token). Passing the token positionally does not
        /// compile against the option parameter.
        /// </summary>
        public static Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetBonusAbilityLotteryMastersAsync(new GetBonusAbilityLotteryMastersRequest(option), ct);
        }
        /// <summary>
        /// The declared return type must be exactly the interface's Task of the response.
        /// Task&lt;T&gt; is a class and not covariant, so declaring a base response type would not
        /// compile without an await.
        /// </summary>
        public static Task<GetCharacterMastersResponse> GetCharacterMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetCharacterMastersAsync(new GetCharacterMastersRequest(option), ct);
        }
        /// <summary>
        /// These methods hold no state and do no awaiting, so the continuation context is whatever
        /// the caller's own await chooses; no ConfigureAwait is needed here.
        /// </summary>
        public static Task<GetDramaMastersResponse> GetDramaMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetDramaMastersAsync(new GetDramaMastersRequest(option), ct);
        }
        public static Task<GetDungeonMastersResponse> GetDungeonMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetDungeonMastersAsync(new GetDungeonMastersRequest(option), ct);
        }
        public static Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetEnemyDropItemMastersAsync(new GetEnemyDropItemMastersRequest(option), ct);
        }
        public static Task<GetEnemyMastersResponse> GetEnemyMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetEnemyMastersAsync(new GetEnemyMastersRequest(option), ct);
        }
        public static Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetExpeditionMastersAsync(new GetExpeditionMastersRequest(option), ct);
        }
        public static Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetFixedFloorMastersAsync(new GetFixedFloorMastersRequest(option), ct);
        }
        public static Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetFloorEnemyMastersAsync(new GetFloorEnemyMastersRequest(option), ct);
        }
        public static Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetFloorItemMastersAsync(new GetFloorItemMastersRequest(option), ct);
        }
        /// <summary>
        /// Each wrapper ties three names together: the response type, the request type and the
        /// forwarded method. Adding a table means copying one wrapper and changing all three
        /// consistently. Otherwise the call binds to a different table or fails to compile.
        /// </summary>
        public static Task<GetFloorMastersResponse> GetFloorMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetFloorMastersAsync(new GetFloorMastersRequest(option), ct);
        }
        public static Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetFloorSettingMastersAsync(new GetFloorSettingMastersRequest(option), ct);
        }
        public static Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetFloorTrapMastersAsync(new GetFloorTrapMastersRequest(option), ct);
        }
        public static Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetGameSettingMastersAsync(new GetGameSettingMastersRequest(option), ct);
        }
        public static Task<GetGiftMastersResponse> GetGiftMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetGiftMastersAsync(new GetGiftMastersRequest(option), ct);
        }
        public static Task<GetHelpMastersResponse> GetHelpMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            // Any exception raised while building the request surfaces here synchronously, before
            // a task exists, rather than through the returned task.
            return api.GetHelpMastersAsync(new GetHelpMastersRequest(option), ct);
        }
        public static Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetItemGuideMastersAsync(new GetItemGuideMastersRequest(option), ct);
        }
        public static Task<GetItemMastersResponse> GetItemMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetItemMastersAsync(new GetItemMastersRequest(option), ct);
        }
        public static Task<GetLanguageMastersResponse> GetLanguageMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetLanguageMastersAsync(new GetLanguageMastersRequest(option), ct);
        }
        public static Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetPlayerExpMastersAsync(new GetPlayerExpMastersRequest(option), ct);
        }
        public static Task<GetProductMastersResponse> GetProductMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetProductMastersAsync(new GetProductMastersRequest(option), ct);
        }
        public static Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetTermDefinitionMastersAsync(new GetTermDefinitionMastersRequest(option), ct);
        }
        public static Task<GetTipsMastersResponse> GetTipsMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            // The token takes effect only inside the interface call. This wrapper does not check
            // it, so an already-cancelled token still builds the request and forwards it.
            return api.GetTipsMastersAsync(new GetTipsMastersRequest(option), ct);
        }
        public static Task<GetTrapMastersResponse> GetTrapMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetTrapMastersAsync(new GetTrapMastersRequest(option), ct);
        }
        public static Task<GetGalleryMastersResponse> GetGalleryMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetGalleryMastersAsync(new GetGalleryMastersRequest(option), ct);
        }
        /// <summary>
        /// The last two wrappers follow the same shape as the rest. Their position after the trap
        /// table has no effect on lookup, since each is bound by name and argument types.
        /// </summary>
        public static Task<GetShopMastersResponse> GetShopMastersAsync(this IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            return api.GetShopMastersAsync(new GetShopMastersRequest(option), ct);
        }
    }
}

/*
 * InitApi gives typed async calls for master-data endpoints under /Master and startup endpoints
 * under /Startup, and each call is a one-line wrapper that passes a method name, a relative URL,
 * the request and a false isSecure flag to one shared ApiCore through the private Post helper.
 * Each call has a paired Register…Mock method that adds a handler to the client, under the same
 * method-name string, only when that client is a DummyApiClient. The constructor builds the
 * ApiCore, and Client, Requesting, Responded and Dispose all delegate to it, so every member
 * depends on that single core.
 */
namespace BrateVo.DotRike
{
    using GeneratedCommon.Api;
    using GeneratedCommon.Reflection;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Every interface member here is served by the same _core, so master and startup calls share
    /// one client, one optional semaphore and one pair of message streams.
    /// </summary>
    public class InitApi : IMasterApi, IInitApi, IMessageChannel, IStartupApi, IDisposable
    {
        /// <summary>
        /// Created once in the constructor and released by Dispose; readonly, so one InitApi never
        /// swaps to a different client or core.
        /// </summary>
        private readonly ApiCore _core;

        /// <summary>
        /// The as-cast gives null for any client that is not a DummyApiClient, so the ?. turns
        /// registration into a silent no-op against a real client. The registered lambda casts the
        /// untyped req to GetAliasMastersRequest, awaits the caller's handler, and passes its
        /// response through DeepClone; the ?. lets a null response come back as null instead of
        /// throwing. The tReq and tRes arguments are ignored.
        /// </summary>
        public void RegisterGetAliasMastersMock(Func<GetAliasMastersRequest, Task<GetAliasMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetAliasMasters", async (req, tReq, tRes) => (await f.Invoke((GetAliasMastersRequest)req))?.DeepClone());

        /// <summary>
        /// isSecure is false, and Post adds false for exclusivity, so this reaches _core.Post as
        /// ("GetAliasMasters", "/Master/getAliasMasters", arg, false, false, ct). Omitting ct
        /// passes CancellationToken.None.
        /// </summary>
        public Task<GetAliasMastersResponse> GetAliasMastersAsync(GetAliasMastersRequest arg, CancellationToken ct = default) => Post<GetAliasMastersRequest, GetAliasMastersResponse>("GetAliasMasters", "/Master/getAliasMasters", arg, false, ct);

        /// <summary>
        /// The key "GetBonusAbilityLotteryMasters" given to AddDummyLogic is the same string the
        /// next method passes to Post; renaming one without the other leaves the mock and the call
        /// under different names.
        /// </summary>
        public void RegisterGetBonusAbilityLotteryMastersMock(Func<GetBonusAbilityLotteryMastersRequest, Task<GetBonusAbilityLotteryMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetBonusAbilityLotteryMasters", async (req, tReq, tRes) => (await f.Invoke((GetBonusAbilityLotteryMastersRequest)req))?.DeepClone());

        public Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(GetBonusAbilityLotteryMastersRequest arg, CancellationToken ct = default) => Post<GetBonusAbilityLotteryMastersRequest, GetBonusAbilityLotteryMastersResponse>("GetBonusAbilityLotteryMasters", "/Master/getBonusAbilityLotteryMasters", arg, false, ct);

        /// <summary>
        /// Same shape as the other mock registrations: the cast to GetCharacterMastersRequest will
        /// throw if the dummy client calls the handler with any other request type.
        /// </summary>
        public void RegisterGetCharacterMastersMock(Func<GetCharacterMastersRequest, Task<GetCharacterMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetCharacterMasters", async (req, tReq, tRes) => (await f.Invoke((GetCharacterMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Route is "/Master/" plus the method name with a lower-case first letter, the pattern
        /// every master call in this class follows.
        /// </summary>
        public Task<GetCharacterMastersResponse> GetCharacterMastersAsync(GetCharacterMastersRequest arg, CancellationToken ct = default) => Post<GetCharacterMastersRequest, GetCharacterMastersResponse>("GetCharacterMasters", "/Master/getCharacterMasters", arg, false, ct);

        public void RegisterGetDramaMastersMock(Func<GetDramaMastersRequest, Task<GetDramaMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetDramaMasters", async (req, tReq, tRes) => (await f.Invoke((GetDramaMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Like every /Master call here, this is sent non-secure and non-exclusive; only the
        /// arguments to Post would need changing to alter that.
        /// </summary>
        public Task<GetDramaMastersResponse> GetDramaMastersAsync(GetDramaMastersRequest arg, CancellationToken ct = default) => Post<GetDramaMastersRequest, GetDramaMastersResponse>("GetDramaMasters", "/Master/getDramaMasters", arg, false, ct);

        public void RegisterGetDungeonMastersMock(Func<GetDungeonMastersRequest, Task<GetDungeonMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetDungeonMasters", async (req, tReq, tRes) => (await f.Invoke((GetDungeonMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Returns the core's task directly without awaiting, so exceptions and cancellation
        /// surface to whoever awaits the returned task.
        /// </summary>
        public Task<GetDungeonMastersResponse> GetDungeonMastersAsync(GetDungeonMastersRequest arg, CancellationToken ct = default) => Post<GetDungeonMastersRequest, GetDungeonMastersResponse>("GetDungeonMasters", "/Master/getDungeonMasters", arg, false, ct);

        public void RegisterGetEnemyDropItemMastersMock(Func<GetEnemyDropItemMastersRequest, Task<GetEnemyDropItemMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetEnemyDropItemMasters", async (req, tReq, tRes) => (await f.Invoke((GetEnemyDropItemMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Request and response types come straight from the generic arguments; nothing in this
        /// class validates arg, so a null arg is passed unchanged to the core.
        /// </summary>
        public Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(GetEnemyDropItemMastersRequest arg, CancellationToken ct = default) => Post<GetEnemyDropItemMastersRequest, GetEnemyDropItemMastersResponse>("GetEnemyDropItemMasters", "/Master/getEnemyDropItemMasters", arg, false, ct);

        public void RegisterGetEnemyMastersMock(Func<GetEnemyMastersRequest, Task<GetEnemyMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetEnemyMasters", async (req, tReq, tRes) => (await f.Invoke((GetEnemyMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Master data for enemies uses the same non-secure Post path as the other master calls.
        /// </summary>
        public Task<GetEnemyMastersResponse> GetEnemyMastersAsync(GetEnemyMastersRequest arg, CancellationToken ct = default) => Post<GetEnemyMastersRequest, GetEnemyMastersResponse>("GetEnemyMasters", "/Master/getEnemyMasters", arg, false, ct);

        public void RegisterGetExpeditionMastersMock(Func<GetExpeditionMastersRequest, Task<GetExpeditionMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetExpeditionMasters", async (req, tReq, tRes) => (await f.Invoke((GetExpeditionMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Method name and URL are string literals; a typo in either changes the name or route the
        /// core receives without any compile-time error.
        /// </summary>
        public Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(GetExpeditionMastersRequest arg, CancellationToken ct = default) => Post<GetExpeditionMastersRequest, GetExpeditionMastersResponse>("GetExpeditionMasters", "/Master/getExpeditionMasters", arg, false, ct);

        public void RegisterGetFixedFloorMastersMock(Func<GetFixedFloorMastersRequest, Task<GetFixedFloorMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetFixedFloorMasters", async (req, tReq, tRes) => (await f.Invoke((GetFixedFloorMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Same wrapper pattern: "GetFixedFloorMasters" is both the method name for Post and the
        /// mock key in the registration above.
        /// </summary>
        public Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(GetFixedFloorMastersRequest arg, CancellationToken ct = default) => Post<GetFixedFloorMastersRequest, GetFixedFloorMastersResponse>("GetFixedFloorMasters", "/Master/getFixedFloorMasters", arg, false, ct);

        public void RegisterGetFloorEnemyMastersMock(Func<GetFloorEnemyMastersRequest, Task<GetFloorEnemyMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetFloorEnemyMasters", async (req, tReq, tRes) => (await f.Invoke((GetFloorEnemyMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Non-secure, non-exclusive Post, so it can run alongside other calls unless the core's
        /// semaphore orders them.
        /// </summary>
        public Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(GetFloorEnemyMastersRequest arg, CancellationToken ct = default) => Post<GetFloorEnemyMastersRequest, GetFloorEnemyMastersResponse>("GetFloorEnemyMasters", "/Master/getFloorEnemyMasters", arg, false, ct);

        public void RegisterGetFloorItemMastersMock(Func<GetFloorItemMastersRequest, Task<GetFloorItemMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetFloorItemMasters", async (req, tReq, tRes) => (await f.Invoke((GetFloorItemMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Floor item masters follow the same one-line forwarding, with no caching or retry in this
        /// class.
        /// </summary>
        public Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(GetFloorItemMastersRequest arg, CancellationToken ct = default) => Post<GetFloorItemMastersRequest, GetFloorItemMastersResponse>("GetFloorItemMasters", "/Master/getFloorItemMasters", arg, false, ct);

        public void RegisterGetFloorMastersMock(Func<GetFloorMastersRequest, Task<GetFloorMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetFloorMasters", async (req, tReq, tRes) => (await f.Invoke((GetFloorMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Each call builds no state in InitApi, so calling it repeatedly just issues repeated
        /// posts through the core.
        /// </summary>
        public Task<GetFloorMastersResponse> GetFloorMastersAsync(GetFloorMastersRequest arg, CancellationToken ct = default) => Post<GetFloorMastersRequest, GetFloorMastersResponse>("GetFloorMasters", "/Master/getFloorMasters", arg, false, ct);

        public void RegisterGetFloorSettingMastersMock(Func<GetFloorSettingMastersRequest, Task<GetFloorSettingMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetFloorSettingMasters", async (req, tReq, tRes) => (await f.Invoke((GetFloorSettingMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Floor setting masters are fetched the same way; any change of route belongs in this
        /// literal.
        /// </summary>
        public Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(GetFloorSettingMastersRequest arg, CancellationToken ct = default) => Post<GetFloorSettingMastersRequest, GetFloorSettingMastersResponse>("GetFloorSettingMasters", "/Master/getFloorSettingMasters", arg, false, ct);

        public void RegisterGetFloorTrapMastersMock(Func<GetFloorTrapMastersRequest, Task<GetFloorTrapMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetFloorTrapMasters", async (req, tReq, tRes) => (await f.Invoke((GetFloorTrapMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Mock and call for floor traps share the key "GetFloorTrapMasters".
        /// </summary>
        public Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(GetFloorTrapMastersRequest arg, CancellationToken ct = default) => Post<GetFloorTrapMastersRequest, GetFloorTrapMastersResponse>("GetFloorTrapMasters", "/Master/getFloorTrapMasters", arg, false, ct);

        public void RegisterGetGameSettingMastersMock(Func<GetGameSettingMastersRequest, Task<GetGameSettingMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetGameSettingMasters", async (req, tReq, tRes) => (await f.Invoke((GetGameSettingMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Game setting masters use the same non-secure path as the rest of the /Master group.
        /// </summary>
        public Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(GetGameSettingMastersRequest arg, CancellationToken ct = default) => Post<GetGameSettingMastersRequest, GetGameSettingMastersResponse>("GetGameSettingMasters", "/Master/getGameSettingMasters", arg, false, ct);

        public void RegisterGetGiftMastersMock(Func<GetGiftMastersRequest, Task<GetGiftMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetGiftMasters", async (req, tReq, tRes) => (await f.Invoke((GetGiftMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Gift masters: same forwarding to Post with isSecure false.
        /// </summary>
        public Task<GetGiftMastersResponse> GetGiftMastersAsync(GetGiftMastersRequest arg, CancellationToken ct = default) => Post<GetGiftMastersRequest, GetGiftMastersResponse>("GetGiftMasters", "/Master/getGiftMasters", arg, false, ct);

        public void RegisterGetHelpMastersMock(Func<GetHelpMastersRequest, Task<GetHelpMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetHelpMasters", async (req, tReq, tRes) => (await f.Invoke((GetHelpMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Help masters are requested like the other master tables; the response type is fixed by
        /// the generic arguments.
        /// </summary>
        public Task<GetHelpMastersResponse> GetHelpMastersAsync(GetHelpMastersRequest arg, CancellationToken ct = default) => Post<GetHelpMastersRequest, GetHelpMastersResponse>("GetHelpMasters", "/Master/getHelpMasters", arg, false, ct);

        public void RegisterGetItemGuideMastersMock(Func<GetItemGuideMastersRequest, Task<GetItemGuideMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetItemGuideMasters", async (req, tReq, tRes) => (await f.Invoke((GetItemGuideMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Item guide masters reuse the item-guide string for both the method name and the route
        /// suffix.
        /// </summary>
        public Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(GetItemGuideMastersRequest arg, CancellationToken ct = default) => Post<GetItemGuideMastersRequest, GetItemGuideMastersResponse>("GetItemGuideMasters", "/Master/getItemGuideMasters", arg, false, ct);

        public void RegisterGetItemMastersMock(Func<GetItemMastersRequest, Task<GetItemMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetItemMasters", async (req, tReq, tRes) => (await f.Invoke((GetItemMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Item masters follow the common pattern, under the key "GetItemMasters".
        /// </summary>
        public Task<GetItemMastersResponse> GetItemMastersAsync(GetItemMastersRequest arg, CancellationToken ct = default) => Post<GetItemMastersRequest, GetItemMastersResponse>("GetItemMasters", "/Master/getItemMasters", arg, false, ct);

        public void RegisterGetLanguageMastersMock(Func<GetLanguageMastersRequest, Task<GetLanguageMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetLanguageMasters", async (req, tReq, tRes) => (await f.Invoke((GetLanguageMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Language masters are fetched through the same shared core and client as every other
        /// call.
        /// </summary>
        public Task<GetLanguageMastersResponse> GetLanguageMastersAsync(GetLanguageMastersRequest arg, CancellationToken ct = default) => Post<GetLanguageMastersRequest, GetLanguageMastersResponse>("GetLanguageMasters", "/Master/getLanguageMasters", arg, false, ct);

        public void RegisterGetPlayerExpMastersMock(Func<GetPlayerExpMastersRequest, Task<GetPlayerExpMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetPlayerExpMasters", async (req, tReq, tRes) => (await f.Invoke((GetPlayerExpMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Player exp masters: same non-exclusive Post.
        /// </summary>
        public Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(GetPlayerExpMastersRequest arg, CancellationToken ct = default) => Post<GetPlayerExpMastersRequest, GetPlayerExpMastersResponse>("GetPlayerExpMasters", "/Master/getPlayerExpMasters", arg, false, ct);

        public void RegisterGetProductMastersMock(Func<GetProductMastersRequest, Task<GetProductMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetProductMasters", async (req, tReq, tRes) => (await f.Invoke((GetProductMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Product masters use the same route pattern and non-secure flag.
        /// </summary>
        public Task<GetProductMastersResponse> GetProductMastersAsync(GetProductMastersRequest arg, CancellationToken ct = default) => Post<GetProductMastersRequest, GetProductMastersResponse>("GetProductMasters", "/Master/getProductMasters", arg, false, ct);

        public void RegisterGetTermDefinitionMastersMock(Func<GetTermDefinitionMastersRequest, Task<GetTermDefinitionMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetTermDefinitionMasters", async (req, tReq, tRes) => (await f.Invoke((GetTermDefinitionMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Term definition masters: same forwarding, with the default token when ct is omitted.
        /// </summary>
        public Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(GetTermDefinitionMastersRequest arg, CancellationToken ct = default) => Post<GetTermDefinitionMastersRequest, GetTermDefinitionMastersResponse>("GetTermDefinitionMasters", "/Master/getTermDefinitionMasters", arg, false, ct);

        public void RegisterGetTipsMastersMock(Func<GetTipsMastersRequest, Task<GetTipsMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetTipsMasters", async (req, tReq, tRes) => (await f.Invoke((GetTipsMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Tips masters follow the same wrapper shape.
        /// </summary>
        public Task<GetTipsMastersResponse> GetTipsMastersAsync(GetTipsMastersRequest arg, CancellationToken ct = default) => Post<GetTipsMastersRequest, GetTipsMastersResponse>("GetTipsMasters", "/Master/getTipsMasters", arg, false, ct);

        public void RegisterGetTrapMastersMock(Func<GetTrapMastersRequest, Task<GetTrapMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetTrapMasters", async (req, tReq, tRes) => (await f.Invoke((GetTrapMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Trap masters are separate from floor trap masters, with distinct names and routes.
        /// </summary>
        public Task<GetTrapMastersResponse> GetTrapMastersAsync(GetTrapMastersRequest arg, CancellationToken ct = default) => Post<GetTrapMastersRequest, GetTrapMastersResponse>("GetTrapMasters", "/Master/getTrapMasters", arg, false, ct);

        public void RegisterGetGalleryMastersMock(Func<GetGalleryMastersRequest, Task<GetGalleryMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetGalleryMasters", async (req, tReq, tRes) => (await f.Invoke((GetGalleryMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Gallery masters: route and mock key follow the same naming rule as the others.
        /// </summary>
        public Task<GetGalleryMastersResponse> GetGalleryMastersAsync(GetGalleryMastersRequest arg, CancellationToken ct = default) => Post<GetGalleryMastersRequest, GetGalleryMastersResponse>("GetGalleryMasters", "/Master/getGalleryMasters", arg, false, ct);

        public void RegisterGetShopMastersMock(Func<GetShopMastersRequest, Task<GetShopMastersResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetShopMasters", async (req, tReq, tRes) => (await f.Invoke((GetShopMastersRequest)req))?.DeepClone());

        /// <summary>
        /// Shop masters finish the /Master group; all of it goes through Post, never PostExclusive.
        /// </summary>
        public Task<GetShopMastersResponse> GetShopMastersAsync(GetShopMastersRequest arg, CancellationToken ct = default) => Post<GetShopMastersRequest, GetShopMastersResponse>("GetShopMasters", "/Master/getShopMasters", arg, false, ct);


        /// <summary>
        /// semaphoreSlim defaults to null and usesAsyncEvent to false; both are handed to ApiCore
        /// unchanged, so what they control is decided by the core.
        /// </summary>
        public InitApi(ApiClientBase client, SemaphoreSlim semaphoreSlim = null, bool usesAsyncEvent = false)
        {
            _core = new ApiCore(client, semaphoreSlim, usesAsyncEvent);
        }

        /// <summary>
        /// The mock registrations read this to test for DummyApiClient, so it always reflects the
        /// client given to the constructor.
        /// </summary>
        public ApiClientBase Client => _core.Client;

        /// <summary>
        /// Exposes the core's stream directly; subscribers see messages for every call made through
        /// this instance.
        /// </summary>
        public IObservable<ApiClientMessage> Requesting => _core.Requesting;

        /// <summary>
        /// Same as Requesting but for the responses the core publishes.
        /// </summary>
        public IObservable<ApiClientMessage> Responded => _core.Responded;

        /// <summary>
        /// Disposal is delegated entirely to the core; InitApi holds nothing else to release.
        /// </summary>
        public void Dispose() => _core.Dispose();

        /// <summary>
        /// Differs from PostExclusive only in passing false as the exclusivity argument to the
        /// core.
        /// </summary>
        private Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, CancellationToken ct) => _core.Post<TReq, TRes>(methodName, relativeUrl, arg, isSecure, false, ct);

        /// <summary>
        /// Passes true as the exclusivity argument; otherwise identical to Post.
        /// </summary>
        private Task<TRes> PostExclusive<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, CancellationToken ct) => _core.Post<TReq, TRes>(methodName, relativeUrl, arg, isSecure, true, ct);

        /// <summary>
        /// Startup mocks use the same registration scheme as the master ones, keyed here by
        /// "GetServerUrl".
        /// </summary>
        public void RegisterGetServerUrlMock(Func<GetServerUrlRequest, Task<GetServerUrlResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetServerUrl", async (req, tReq, tRes) => (await f.Invoke((GetServerUrlRequest)req))?.DeepClone());

        /// <summary>
        /// Startup calls use the "/Startup/" prefix but the same non-secure, non-exclusive Post.
        /// </summary>
        public Task<GetServerUrlResponse> GetServerUrlAsync(GetServerUrlRequest arg, CancellationToken ct = default) => Post<GetServerUrlRequest, GetServerUrlResponse>("GetServerUrl", "/Startup/getServerUrl", arg, false, ct);

        /// <summary>
        /// The handler receives req cast to Null, since this call carries no real request body.
        /// </summary>
        public void RegisterGetDateTimeNowMock(Func<Null, Task<GetDateTimeNowResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetDateTimeNow", async (req, tReq, tRes) => (await f.Invoke((Null)req))?.DeepClone());

        /// <summary>
        /// Takes no request: TReq is Null and a null argument is passed, so the core receives null
        /// as the body.
        /// </summary>
        public Task<GetDateTimeNowResponse> GetDateTimeNowAsync(CancellationToken ct = default) => Post<Null, GetDateTimeNowResponse>("GetDateTimeNow", "/Startup/getDateTimeNow", null, false, ct);

        /// <summary>
        /// Resource setting mock follows the typed-request pattern, unlike the two Null-based
        /// startup mocks.
        /// </summary>
        public void RegisterGetResourceSettingMock(Func<GetResourceSettingRequest, Task<GetResourceSettingResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetResourceSetting", async (req, tReq, tRes) => (await f.Invoke((GetResourceSettingRequest)req))?.DeepClone());

        /// <summary>
        /// Forwards the request to "/Startup/getResourceSetting" with isSecure false.
        /// </summary>
        public Task<GetResourceSettingResponse> GetResourceSettingAsync(GetResourceSettingRequest arg, CancellationToken ct = default) => Post<GetResourceSettingRequest, GetResourceSettingResponse>("GetResourceSetting", "/Startup/getResourceSetting", arg, false, ct);

        /// <summary>
        /// Like GetDateTimeNow, the handler's input is typed as Null because the call sends no
        /// request.
        /// </summary>
        public void RegisterGetMasterVersionMock(Func<Null, Task<GetMasterVersionResponse>> f) => (Client as DummyApiClient)?.AddDummyLogic("GetMasterVersion", async (req, tReq, tRes) => (await f.Invoke((Null)req))?.DeepClone());

        /// <summary>
        /// Sends a null Null-typed body to "/Startup/getMasterVersion".
        /// </summary>
        public Task<GetMasterVersionResponse> GetMasterVersionAsync(CancellationToken ct = default) => Post<Null, GetMasterVersionResponse>("GetMasterVersion", "/Startup/getMasterVersion", null, false, ct);
    }
}

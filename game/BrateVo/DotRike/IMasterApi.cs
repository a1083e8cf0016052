/*
 * Declares asynchronous calls that fetch master data, one method per kind of master, with no
 * implementation here. Every method has the same shape: a request object of the matching
 * Get…Request type goes in, and a Task of the matching Get…Response comes back. Adding a new kind
 * therefore means adding a request type, a response type and a method in this pattern. The
 * interface shares no state between calls and imposes no call order, so any such rule belongs to
 * an implementation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.DotRike
{
	/// <summary>
	/// マスタ取得 API
	/// </summary>
	public interface IMasterApi
	{
		/// <summary>
		/// Leaving ct out passes default(CancellationToken), which equals CancellationToken.None
		/// and never signals cancellation, so a caller that must abort a slow fetch has to pass its
		/// own token.
		/// </summary>
		Task<GetAliasMastersResponse> GetAliasMastersAsync(GetAliasMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetBonusAbilityLotteryMastersResponse> GetBonusAbilityLotteryMastersAsync(GetBonusAbilityLotteryMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetCharacterMastersResponse> GetCharacterMastersAsync(GetCharacterMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetDramaMastersResponse> GetDramaMastersAsync(GetDramaMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetDungeonMastersResponse> GetDungeonMastersAsync(GetDungeonMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetEnemyDropItemMastersResponse> GetEnemyDropItemMastersAsync(GetEnemyDropItemMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetEnemyMastersResponse> GetEnemyMastersAsync(GetEnemyMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetExpeditionMastersResponse> GetExpeditionMastersAsync(GetExpeditionMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetFixedFloorMastersResponse> GetFixedFloorMastersAsync(GetFixedFloorMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetFloorEnemyMastersResponse> GetFloorEnemyMastersAsync(GetFloorEnemyMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetFloorItemMastersResponse> GetFloorItemMastersAsync(GetFloorItemMastersRequest arg, CancellationToken ct = default(CancellationToken));
		/// <summary>
		/// Floors, floor enemies, floor items, floor settings and floor traps are separate calls
		/// with separate request types, so a caller that needs all of them for one floor issues
		/// several requests.
		/// </summary>
		Task<GetFloorMastersResponse> GetFloorMastersAsync(GetFloorMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetFloorSettingMastersResponse> GetFloorSettingMastersAsync(GetFloorSettingMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetFloorTrapMastersResponse> GetFloorTrapMastersAsync(GetFloorTrapMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetGameSettingMastersResponse> GetGameSettingMastersAsync(GetGameSettingMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetGiftMastersResponse> GetGiftMastersAsync(GetGiftMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetHelpMastersResponse> GetHelpMastersAsync(GetHelpMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetItemGuideMastersResponse> GetItemGuideMastersAsync(GetItemGuideMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetItemMastersResponse> GetItemMastersAsync(GetItemMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetLanguageMastersResponse> GetLanguageMastersAsync(GetLanguageMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetPlayerExpMastersResponse> GetPlayerExpMastersAsync(GetPlayerExpMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetProductMastersResponse> GetProductMastersAsync(GetProductMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetTermDefinitionMastersResponse> GetTermDefinitionMastersAsync(GetTermDefinitionMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetTipsMastersResponse> GetTipsMastersAsync(GetTipsMastersRequest arg, CancellationToken ct = default(CancellationToken));
		/// <summary>
		/// Traps and floor traps also come from different calls with different response types; one
		/// does not include the other's data here.
		/// </summary>
		Task<GetTrapMastersResponse> GetTrapMastersAsync(GetTrapMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetGalleryMastersResponse> GetGalleryMastersAsync(GetGalleryMastersRequest arg, CancellationToken ct = default(CancellationToken));
		Task<GetShopMastersResponse> GetShopMastersAsync(GetShopMastersRequest arg, CancellationToken ct = default(CancellationToken));
	}
}

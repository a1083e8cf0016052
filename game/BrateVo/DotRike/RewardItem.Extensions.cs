/*
 * Resolves the item master by looking up ItemMasterId in the injected repository.
 */
namespace BrateVo.DotRike
{
    public partial class RewardItem
    {
        public ItemMaster ItemMaster => MasterRepository.GetItem(ItemMasterId);
    }
}

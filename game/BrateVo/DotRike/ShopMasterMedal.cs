/*
 * Defines the medal kind of shop master, adding a product master ID to the fields passed up to
 * ShopMaster. Receiving a repository stores it and forwards it to the reward item and the unlock
 * condition. One SetRepository call therefore prepares the whole object for master lookups.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
    public partial class ShopMasterMedal : ShopMaster, IDependent<MasterRepository>
    {
        public override ShopMasterType Discriminator => ShopMasterType.Medal;

        /// <summary>
        /// プロダクトマスターに直接紐づくID
        /// </summary>
        public int ProductMasterId { get; set; }

        /// <summary>
        /// 指定したパラメータでインスタンスを作成する
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="order">並び順</param>
        /// <param name="item">購入の際に渡されるアイテム</param>
        /// <param name="sellingType">販売タイプ</param>
        /// <param name="unlockCondition">解放条件</param>
        public ShopMasterMedal(
            int id = 0,
            int order = 0,
            RewardItem item = null,
            SellingType sellingType = SellingType.Anytime,
            UnlockConditionDungeon unlockCondition = null,
            string memo = null,
            int productMasterId = 0)
            : base(
                  id:id,
                  order: order,
                  item: item,
                  sellingType: sellingType,
                  unlockCondition: unlockCondition,
                  memo: memo)
        {
            ProductMasterId = productMasterId;
        }

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // The null-conditional calls skip an absent item or unlock condition, which the
            // constructor's null defaults allow.
            Item?.SetRepository(repository);
            UnlockCondition?.SetRepository(repository);
        }
    }
}

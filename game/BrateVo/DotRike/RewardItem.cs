/*
 * Describes a reward as an item master ID and a value, and receives a MasterRepository through the
 * explicit IDependent implementation. Lookups through the private MasterRepository property read
 * the stored field, so SetRepository must run before them or they dereference null.
 */
using GeneratedCommon;

namespace BrateVo.DotRike
{
    public partial class RewardItem : IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        /// <summary>
        /// アイテムマスターID
        /// </summary>
        public int ItemMasterId { get; set; }

        /// <summary>
        /// 値
        /// </summary>
        public int Value { get; set; }

        public RewardItem(
            int itemMasterId = 0,
            int value = 0)
        {
            ItemMasterId = itemMasterId;
            Value = value;
        }

        private MasterRepository MasterRepository => _masters;
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
    }
}

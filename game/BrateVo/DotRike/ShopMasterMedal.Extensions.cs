namespace BrateVo.DotRike
{
    public partial class ShopMasterMedal
    {
        /// <summary>
        /// 直接紐づくプロダクトマスター
        /// </summary>
        public ProductMaster ProductMaster => MasterRepository.GetProduct(ProductMasterId);
    }
}

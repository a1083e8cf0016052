/*
 * Models gold shop items as an abstract base with two concrete kinds: Normal carries a selling
 * price and Product carries a product master ID. New maps a type value to an empty instance of the
 * matching subclass, and each subclass reports its kind through Discriminator. The base keeps the
 * repository handed to SetRepository in a protected field. The Product kind reads that field to
 * resolve its product master, so the repository must be set before ProductMaster is read.
 */
using GeneratedCommon;

namespace BrateVo.DotRike
{
    public abstract partial class ShopMasterGoldItem : IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        /// <summary>
        /// ゴールドアイテムの種類を判別するための列挙型
        /// </summary>
        public virtual ShopMasterGoldItemType Discriminator => ShopMasterGoldItemType.Normal;

        /// <summary>
        /// 指定した列挙型をもとに、インスタンスを作成する
        /// </summary>
        /// <param name="disc"></param>
        public static ShopMasterGoldItem New(ShopMasterGoldItemType disc)
        {
            switch(disc)
            {
                case ShopMasterGoldItemType.Normal: return new ShopMasterGoldItemNormal();
                case ShopMasterGoldItemType.Product: return new ShopMasterGoldItemProduct();
                // Any value other than Normal or Product falls back to a Normal instance instead
                // of failing, so an unknown type yields a Normal item with price zero.
                default: return new ShopMasterGoldItemNormal();
            }
        }

        protected MasterRepository MasterRepository => _masters;
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
    }

    /// <summary>
    /// 通常タイプのゴールドアイテム
    /// </summary>
    public partial class ShopMasterGoldItemNormal : ShopMasterGoldItem
    {
        public override ShopMasterGoldItemType Discriminator => ShopMasterGoldItemType.Normal;

        public int SellingPrice { get; set; }

        public ShopMasterGoldItemNormal(
            int sellingPrice = 0)
        {
            SellingPrice = sellingPrice;
        }
    }

    /// <summary>
    /// プロダクトと紐づくゴールドアイテム
    /// </summary>
    public partial class ShopMasterGoldItemProduct : ShopMasterGoldItem, IDependent<MasterRepository>
    {
        public override ShopMasterGoldItemType Discriminator => ShopMasterGoldItemType.Product;

        public int ProductMasterId { get; set; }

        public ShopMasterGoldItemProduct(
            int productMasterId = 0)
        {
            ProductMasterId = productMasterId;
        }

        /// <summary>
        /// Product re-implements the interface, but this body only stores the repository in the
        /// shared base field.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// 紐づくプロダクトマスター
        /// </summary>
        public ProductMaster ProductMaster => MasterRepository.GetProduct(ProductMasterId);
    }
}

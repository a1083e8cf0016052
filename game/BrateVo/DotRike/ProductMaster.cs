/*
 * Defines one product row of the master data, with an id, name, price, description and memo. A
 * static constructor registers the row's field layout with TypeRepository. The explicit record
 * accessors read and write fields by the same indices 0 to 4, so the registration and the
 * accessors must stay in step. Id is the only numeric field, and it is also the row's identity in
 * inventories.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using BrateVo.DotRike;
using WelneLio.Inventories;
namespace BrateVo.DotRike
{
    public class ProductMaster : IRecordAccessor, IRecordNumberAccessor,
        IIdentifiable
    {
    	/// <summary>
    	/// Exposes Id as an Identity through ToIdentity, the same way MasterRepository.GetProduct
    	/// converts its int? key before looking it up in the Product inventory.
    	/// </summary>
    	Identity IIdentifiable.Id => this.Id.ToIdentity();


    	#region fields

        /// <summary>
        /// 商品ID
        ///
        /// </summary>
        public int Id { get; set; }
        
        /// <summary>
        /// 商品名称
        /// テキスト出力用
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// 価格
        ///
        /// </summary>
        public Price Price { get; set; }
        
        /// <summary>
        /// 商品説明
        ///
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// 備考
        /// 開発時の間違え防止用
        /// </summary>
        public string Memo { get; set; }
        #endregion

        #region Navigations.

	    /// <summary>
        /// characterMaster
        /// ギフトID=20xx回数
        /// </summary>
       	public CharacterMaster CharacterMaster { get; internal set; } 
      
	    /// <summary>
        /// dungeonMaster
        /// ギフトID=10xx回数
        /// </summary>
      	public DungeonMaster DungeonMaster { get; internal set; } 
      
	    /// <summary>
        /// expeditionMaster
        /// ギフトID=50xx回数
        /// </summary>
      	public ExpeditionMaster ExpeditionMaster { get; internal set; } 
      
	    /// <summary>
        /// shopMaster
        /// ギフトID=30xx
        /// </summary>
      	public ShopMaster ShopMaster { get; internal set; } 
      
        #endregion

        #region constructors.
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ProductMaster(
			int id = 0,
			string name = null,
			Price price = null,
			string description = null,
			string memo = null
		)
		{
			// All parameters are optional, so the factory registered below can call new
			// ProductMaster() and get Id 0 and null strings and price before fields are set by
			// index.
			this.Id = id;
			this.Name = name;
			this.Price = price;
			this.Description = description;
			this.Memo = memo;
		}
		#endregion

        #region static constructors.
        /// <summary>
        /// 静的コンストラクタ。
        /// </summary>
        static ProductMaster()
        {
			// The numbers 0 to 4 are field indices that must match the cases in Get, Set,
			// GetNumber and SetNumber. Only the id field carries true in the final argument.
			TypeRepository.Register(typeof(ProductMaster), new ComplexTypeInfo(
				typeof(ProductMaster), 
				new[]
				{
					new RecordFieldInfo(typeof(int), "id", 0, true),
					new RecordFieldInfo(typeof(string), "name", 1, false),
					new RecordFieldInfo(typeof(Price), "price", 2, false),
					new RecordFieldInfo(typeof(string), "description", 3, false),
					new RecordFieldInfo(typeof(string), "memo", 4, false)
				}
			, -1415882786, () => new ProductMaster(), null));
        }
        #endregion

		#region IRecordAccessor
		object IRecordAccessor.Get(int index)
		{
			// An index outside 0 to 4 returns null instead of throwing.
			switch (index)
			{
				case 0: return this.Id;
				case 1: return this.Name;
				case 2: return this.Price;
				case 3: return this.Description;
				case 4: return this.Memo;
    			default: return null;
			}
		}

		/// <summary>
		/// The value is cast to the field's type. A value of the wrong type throws
		/// InvalidCastException, and null for index 0 throws because it cannot be unboxed to int.
		/// An index outside 0 to 4 is ignored silently.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					this.Id = (int)value;
					break;
				case 1:
					this.Name = (string)value;
					break;
				case 2:
					this.Price = (Price)value;
					break;
				case 3:
					this.Description = (string)value;
					break;
				case 4:
					this.Memo = (string)value;
					break;
			}
		}
		#endregion

		#region IRecordNumberAccessor
		/// <summary>
		/// Only index 0 (Id) has a numeric view. Any other index yields a default Number and does
		/// not throw.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)this.Id;
    			default: return new Number();
			}
		}

		/// <summary>
		/// Only Id can be set numerically, and any other index is ignored.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0:
					this.Id = (int)value;
					break;
			}
		}
		#endregion
	}
}

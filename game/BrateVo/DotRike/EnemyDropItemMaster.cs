/*
 * Describes one row of an enemy drop table: an id, an enemy id, an item id, an integer probability
 * and a free-text memo. The static constructor registers this layout with TypeRepository. Get,
 * Set, GetNumber and SetNumber address the same fields by their registered positions: the four
 * integers are reachable as Number, and the string only as object. Once SetRepository has supplied
 * a MasterRepository, the EnemyMaster and ItemMaster properties resolve the referenced enemy and
 * item from their ids. IIdentifiable exposes Id as the row's identity.
 */
namespace BrateVo.DotRike
{
	using GeneratedCommon;
	using GeneratedCommon.Reflection;
	using GeneratedCommon.Serialization;
	using WelneLio.Inventories;

	public class EnemyDropItemMaster : WelneLio.Inventories.IIdentifiable,global::GeneratedCommon.Reflection.IRecordAccessor,global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::GeneratedCommon.IDependent<MasterRepository>
	{
		
		static EnemyDropItemMaster()
		{
			TypeRepository.Register(typeof(EnemyDropItemMaster), new ComplexTypeInfo(typeof(EnemyDropItemMaster),new RecordFieldInfo[] {
				new RecordFieldInfo(typeof(int),"id",0,true),
				new RecordFieldInfo(typeof(int),"enemy_id",1,true),
				new RecordFieldInfo(typeof(int),"item_id",2,true),
				new RecordFieldInfo(typeof(int),"probability",3,true),
				new RecordFieldInfo(typeof(string),"memo",4,false),
				}, -1613761320, () => new EnemyDropItemMaster(),null)
				{
				});
		}
        
		// instance members
		public int Id { get; set; }
		public int EnemyId { get; set; }
		public int ItemId { get; set; }
		public int Probability { get; set; }
		public string Memo { get; set; }
		
       public EnemyDropItemMaster(int id = 0,int enemyId = 0,int itemId = 0,int probability = 0,string memo = null)
        {
			Id = id;
			EnemyId = enemyId;
			ItemId = itemId;
			Probability = probability;
			Memo = memo;
        }
		
        // IRecordAccessor
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
				case 0:
					return Id;
				case 1:
					return EnemyId;
				case 2:
					return ItemId;
				case 3:
					return Probability;
				case 4:
					return Memo;
                default:
                    return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {                       
				case 0:
					return Id;
				case 1:
					return EnemyId;
				case 2:
					return ItemId;
				case 3:
					return Probability;
				default:
                    // Index 4, the memo, also lands here because a string has no Number form, so
                    // callers get default(Number) rather than an error.
                    return default(Number);
            }
        }
		void IRecordAccessor.Set(int index, object value) {
            switch(index)
            {
				case 0:
					Id = (int)value;
					break;
				case 1:
					EnemyId = (int)value;
					break;
				case 2:
					ItemId = (int)value;
					break;
				case 3:
					Probability = (int)value;
					break;
				case 4:
					// A null memo is accepted, but a value that is not a string throws
					// InvalidCastException.
					Memo = (string)value;
					break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
				case 0:
					Id = value;
					break;
				case 1:
					EnemyId = value;
					break;
				case 2:
					ItemId = value;
					break;
				case 3:
					Probability = value;
					break;
            }

        }
        
		// sub types
		protected MasterRepository _masters;
		private MasterRepository MasterRepository { get {return _masters;} }
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository) { _masters = repository; }		
    
        /// <summary>
        /// Only Id feeds the identity, so rows that share an Id produce identities from the same
        /// value even if their other fields differ.
        /// </summary>
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id { get { return this.Id.ToIdentity(); } }
			
		// navigations

		public EnemyMaster EnemyMaster
		{
			// Looked up by EnemyId on every read with no caching, so a changed EnemyId is
			// reflected at once.
			get { return MasterRepository.GetEnemy(EnemyId); }
		}
		public ItemMaster ItemMaster
		{
			// Resolved from ItemId the same way, on each read.
			get { return MasterRepository.GetItem(ItemId); }
		}
	}
}

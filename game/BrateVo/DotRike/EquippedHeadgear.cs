/*
 * Pairs a character master id with an item master id. The static constructor registers both
 * integers with TypeRepository, so each is reachable through the object and Number accessors at
 * positions 0 and 1. The IIdentifiable identity comes from the character id alone. The ItemMaster
 * property resolves the item from ItemMasterId through MasterRepository, whose backing field
 * SetRepository fills.
 */
namespace BrateVo.DotRike
{
	using GeneratedCommon;
	using GeneratedCommon.Reflection;
	using GeneratedCommon.Serialization;
	using WelneLio.Inventories;

	public class EquippedHeadgear : WelneLio.Inventories.IIdentifiable,global::GeneratedCommon.Reflection.IRecordAccessor,global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::GeneratedCommon.IDependent<MasterRepository>
	{
		
		static EquippedHeadgear()
		{
			TypeRepository.Register(typeof(EquippedHeadgear), new ComplexTypeInfo(typeof(EquippedHeadgear),new RecordFieldInfo[] {
				new RecordFieldInfo(typeof(int),"character_master_id",0,true),
				new RecordFieldInfo(typeof(int),"item_master_id",1,true),
				}, -1739980706, () => new EquippedHeadgear(),null)
				{
				});
		}
        
		// instance members
		public int CharacterMasterId { get; set; }
		public int ItemMasterId { get; set; }
		
       public EquippedHeadgear(int characterMasterId = 0,int itemMasterId = 0)
        {
			CharacterMasterId = characterMasterId;
			ItemMasterId = itemMasterId;
        }
		
        // IRecordAccessor
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
				case 0:
					return CharacterMasterId;
				case 1:
					return ItemMasterId;
            }
            // Reached for any index other than 0 or 1, which gives the same result as a default
            // case.
            return null;
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {                       
				case 0:
					return CharacterMasterId;
				case 1:
					return ItemMasterId;
            }
            // Unknown indices give default(Number) rather than an error.
            return default(Number);
        }
		/// <summary>
		/// A null or non-int value throws when unboxed, and indices other than 0 or 1 are ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value) {
            switch(index)
            {
				case 0:
					CharacterMasterId = (int)value;
					break;
				case 1:
					ItemMasterId = (int)value;
					break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
				case 0:
					CharacterMasterId = value;
					break;
				case 1:
					ItemMasterId = value;
					break;
            }

        }
        
		// sub types
		protected MasterRepository _masters;
		private MasterRepository MasterRepository { get {return _masters;} }
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository) { _masters = repository; }		
    
        /// <summary>
        /// ItemMasterId is not part of the identity, so two records for the same character produce
        /// identities from the same value even when their item ids differ.
        /// </summary>
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id { get { return this.CharacterMasterId.ToIdentity(); } }

		// navigations
		public ItemMaster ItemMaster
		{
			// Resolved on each read from ItemMasterId with no caching, so a new ItemMasterId is
			// reflected at once.
			get { return MasterRepository.GetItem(ItemMasterId); }
		}
	
	}
}

/*
 * Captures an enemy's saved state as a CharacterInterruptionData subtype. It holds the inherited
 * location, direction, HP, max HP and status array, plus its own enemy id, offense correction,
 * follow location, strategy, stolen item, looted flag and experience bonus. The static constructor
 * registers all twelve fields with TypeRepository as a MergedChildTypeInfo: the inherited fields
 * sit at indices 0 to 4 and this class's own fields at 5 to 11, and the four accessors use exactly
 * those indices. The Discriminator override names the concrete subtype. SetRepository stores the
 * MasterRepository and forwards it to the stolen item when one is present.
 */
namespace BrateVo.DotRike
{
	using GeneratedCommon;
	using GeneratedCommon.Dependency;
	using GeneratedCommon.Reflection;
	using GeneratedCommon.Serialization;

	public class EnemyInterruptionData : global::BrateVo.DotRike.CharacterInterruptionData,global::GeneratedCommon.Reflection.IRecordAccessor,global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::GeneratedCommon.IDependent<MasterRepository>
	{
		
		static EnemyInterruptionData()
		{
			TypeRepository.Register(typeof(EnemyInterruptionData), new MergedChildTypeInfo(typeof(EnemyInterruptionData),new RecordFieldInfo[] {
				new RecordFieldInfo(typeof(int),"loc",0,true),
				new RecordFieldInfo(typeof(Dir),"dir",1,true),
				new RecordFieldInfo(typeof(int),"hp",2,true),
				new RecordFieldInfo(typeof(int),"max_hp",3,true),
				new RecordFieldInfo(typeof(int[]),"status_data",4,false),
				new RecordFieldInfo(typeof(int),"enemy_id",5,true),
				new RecordFieldInfo(typeof(int),"offense_correction",6,true),
				new RecordFieldInfo(typeof(int),"follow_loc",7,true),
				new RecordFieldInfo(typeof(StrategyType),"strategy_type",8,true),
				new RecordFieldInfo(typeof(ItemInterruptionData),"stolen_item",9,false),
				new RecordFieldInfo(typeof(bool),"is_looted",10,true),
				new RecordFieldInfo(typeof(int),"exp_bonus",11,true),
				}, 1501332684, () => new EnemyInterruptionData(),2,null)
				{
				});
		}
        // override
        public override CharacterInterruptionDataType Discriminator { get { return CharacterInterruptionDataType.EnemyInterruptionData; } }
        
		// instance members
		public int EnemyId { get; set; }
		public int OffenseCorrection { get; set; }
		public int FollowLoc { get; set; }
		public StrategyType StrategyType { get; set; }
		public ItemInterruptionData StolenItem { get; set; }
		public bool IsLooted { get; set; }
		public int ExpBonus { get; set; }
		
       /// <summary>
       /// The base constructor receives fixed values (0, Dir.N, 0, 0, null). The body then
       /// overwrites the inherited Loc, Dir, Hp, MaxHp and StatusData with the caller's arguments,
       /// so the final state depends only on this constructor's parameters.
       /// </summary>
       public EnemyInterruptionData(int loc = 0,Dir dir = Dir.N,int hp = 0,int maxHp = 0,int[] statusData = null,int enemyId = 0,int offenseCorrection = 0,int followLoc = 0,StrategyType strategyType = StrategyType.Normal,ItemInterruptionData stolenItem = null,bool isLooted = false,int expBonus = 0) : base(0, Dir.N, 0, 0, null)
        {
			Loc = loc;
			Dir = dir;
			Hp = hp;
			MaxHp = maxHp;
			StatusData = statusData;
			EnemyId = enemyId;
			OffenseCorrection = offenseCorrection;
			FollowLoc = followLoc;
			StrategyType = strategyType;
			StolenItem = stolenItem;
			IsLooted = isLooted;
			ExpBonus = expBonus;
        }
		
        // IRecordAccessor
        object IRecordAccessor.Get(int index)
        {
            // Covers every registered index, including the inherited fields 0 to 4. Enums and the
            // bool come back boxed.
            switch(index)
            {
				case 0:
					return Loc;
				case 1:
					return Dir;
				case 2:
					return Hp;
				case 3:
					return MaxHp;
				case 4:
					return StatusData;
				case 5:
					return EnemyId;
				case 6:
					return OffenseCorrection;
				case 7:
					return FollowLoc;
				case 8:
					return StrategyType;
				case 9:
					return StolenItem;
				case 10:
					return IsLooted;
				case 11:
					return ExpBonus;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Indices 4 and 9, the status array and the stolen item, have no numeric form and fall to
        /// default(Number). Enums go through int, so Dir or StrategyType comes back as its
        /// underlying integer.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {                       
				case 0:
					return Loc;
				case 1:
					return (int)Dir;
				case 2:
					return Hp;
				case 3:
					return MaxHp;
				case 5:
					return EnemyId;
				case 6:
					return OffenseCorrection;
				case 7:
					return FollowLoc;
				case 8:
					return (int)StrategyType;
				case 10:
					return IsLooted;
				case 11:
					return ExpBonus;
				default:
                    return default(Number);
            }
        }
		void IRecordAccessor.Set(int index, object value) {
            switch(index)
            {
				case 0:
					Loc = (int)value;
					break;
				case 1:
					Dir = (Dir)value;
					break;
				case 2:
					Hp = (int)value;
					break;
				case 3:
					MaxHp = (int)value;
					break;
				case 4:
					StatusData = (int[])value;
					break;
				case 5:
					EnemyId = (int)value;
					break;
				case 6:
					OffenseCorrection = (int)value;
					break;
				case 7:
					FollowLoc = (int)value;
					break;
				case 8:
					StrategyType = (StrategyType)value;
					break;
				case 9:
					StolenItem = (ItemInterruptionData)value;
					break;
				case 10:
					// Unboxing to bool throws if the value is null or of another type.
					IsLooted = (bool)value;
					break;
				case 11:
					ExpBonus = (int)value;
					break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
				case 0:
					Loc = value;
					break;
				case 1:
					// Number is converted to int and then cast to the enum. The cast does not
					// check the range, so an integer with no named Dir member is stored as it is.
					Dir = (Dir)(int)value;
					break;
				case 2:
					Hp = value;
					break;
				case 3:
					MaxHp = value;
					break;
				case 5:
					EnemyId = value;
					break;
				case 6:
					OffenseCorrection = value;
					break;
				case 7:
					FollowLoc = value;
					break;
				case 8:
					StrategyType = (StrategyType)(int)value;
					break;
				case 10:
					// The flag is read back through an explicit Number-to-bool conversion, the
					// reverse of GetNumber returning IsLooted directly.
					IsLooted = (bool)value;
					break;
				case 11:
					ExpBonus = value;
					break;
            }

        }
        
		// sub types
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
            // Stores the repository in _masters, which this class inherits since it is not
            // declared here.
            _masters = repository;
            // The stolen item is the only nested record here, because the int array needs no
            // repository. A null stolen item is skipped.
            if (StolenItem != null) StolenItem.SetRepository(repository);
        }

	}
}

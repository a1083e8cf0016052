/*
 * Groups a turn count with three DungeonReplayData records and registers that layout with
 * TypeRepository from the static constructor, so generic code can build an empty instance and fill
 * it by field index. Index 0 is the only numeric field and the only one the Number accessors
 * handle. Indices 1 to 3 are the nested records and are reached only through Get and Set. After
 * the fields are filled, SetRepository stores the MasterRepository and passes it to each nested
 * record that is present. A record assigned later through Set or a property does not receive the
 * repository unless SetRepository is called again.
 */
namespace BrateVo.DotRike
{
	using GeneratedCommon;
	using GeneratedCommon.Dependency;
	using GeneratedCommon.Reflection;
	using GeneratedCommon.Serialization;

	public class DungeonReplayInterruptionData : global::GeneratedCommon.Reflection.IRecordAccessor,global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::GeneratedCommon.IDependent<MasterRepository>
	{
		
		static DungeonReplayInterruptionData()
		{
			TypeRepository.Register(typeof(DungeonReplayInterruptionData), new ComplexTypeInfo(typeof(DungeonReplayInterruptionData),new RecordFieldInfo[] {
				new RecordFieldInfo(typeof(int),"replay_turns",0,true),
				new RecordFieldInfo(typeof(DungeonReplayData),"primary",1,false),
				new RecordFieldInfo(typeof(DungeonReplayData),"secondary",2,false),
				new RecordFieldInfo(typeof(DungeonReplayData),"boss_death",3,false),
				}, 1625889075, () => new DungeonReplayInterruptionData(),null)
				{
				});
		}
        
		// instance members
		public int ReplayTurns { get; set; }
		public DungeonReplayData Primary { get; set; }
		public DungeonReplayData Secondary { get; set; }
		public DungeonReplayData BossDeath { get; set; }
		
       public DungeonReplayInterruptionData(int replayTurns = 0,DungeonReplayData primary = null,DungeonReplayData secondary = null,DungeonReplayData bossDeath = null)
        {
			ReplayTurns = replayTurns;
			Primary = primary;
			Secondary = secondary;
			BossDeath = bossDeath;
        }
		
        // IRecordAccessor
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
				case 0:
					return ReplayTurns;
				case 1:
					return Primary;
				case 2:
					return Secondary;
				case 3:
					return BossDeath;
                // Indices outside 0 to 3 yield null, which cannot be told apart from a nested
                // record that was never set.
                default:
                    return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {                       
				case 0:
					return ReplayTurns;
				default:
                    return default(Number);
            }
        }
		void IRecordAccessor.Set(int index, object value) {
            switch(index)
            {
				case 0:
					ReplayTurns = (int)value;
					break;
				case 1:
					Primary = (DungeonReplayData)value;
					break;
				case 2:
					Secondary = (DungeonReplayData)value;
					break;
				case 3:
					BossDeath = (DungeonReplayData)value;
					break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
				case 0:
					ReplayTurns = value;
					break;
            }

        }
        
		// sub types
		protected MasterRepository _masters;
		private MasterRepository MasterRepository { get {return _masters;} }
		/// <summary>
		/// Null nested records are skipped, so a missing primary, secondary or boss-death entry
		/// does not stop the repository from reaching the others.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
            _masters = repository;
            if (Primary != null) Primary.SetRepository(repository);
            if (Secondary != null) Secondary.SetRepository(repository);
            if (BossDeath != null) BossDeath.SetRepository(repository);
        }

	}
}

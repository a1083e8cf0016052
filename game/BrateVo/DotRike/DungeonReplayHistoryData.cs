/*
 * Holds a replay-history record made of a version number, an int array and a bool array. The
 * static constructor registers this layout with TypeRepository once, so serialization code can
 * create instances through the registered factory and read or write each field by index. Get, Set,
 * GetNumber and SetNumber use the same positions as the registration. Only the integer at index 0
 * is reachable through the Number accessors, which matches the one field flagged true in the
 * registration.
 */
namespace BrateVo.DotRike
{
	using GeneratedCommon;
	using GeneratedCommon.Reflection;
	using GeneratedCommon.Serialization;

	public class DungeonReplayHistoryData : global::GeneratedCommon.Reflection.IRecordAccessor,global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		
		static DungeonReplayHistoryData()
		{
			// The factory lambda builds an instance with every constructor default, so both arrays
			// stay null until Set fills them.
			TypeRepository.Register(typeof(DungeonReplayHistoryData), new ComplexTypeInfo(typeof(DungeonReplayHistoryData),new RecordFieldInfo[] {
				new RecordFieldInfo(typeof(int),"version",0,true),
				new RecordFieldInfo(typeof(int[]),"act_history_data",1,false),
				new RecordFieldInfo(typeof(bool[]),"item_sorted_data",2,false),
				}, 2057086365, () => new DungeonReplayHistoryData(),null)
				{
				});
		}
        
		// instance members
		public int Version { get; set; }
		public int[] ActHistoryData { get; set; }
		public bool[] ItemSortedData { get; set; }
		
       public DungeonReplayHistoryData(int version = default(int),int[] actHistoryData = default(int[]),bool[] itemSortedData = default(bool[]))
        {
			Version = version;
			ActHistoryData = actHistoryData;
			ItemSortedData = itemSortedData;
        }
		
        // IRecordAccessor
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
				case 0:
					return Version;
				case 1:
					return ActHistoryData;
				case 2:
					return ItemSortedData;
                default:
                    return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {                       
				case 0:
					return Version;
				default:
                    return default(Number);
            }
        }
		/// <summary>
		/// A value of the wrong type for its index throws InvalidCastException, and a null at index
		/// 0 cannot be unboxed to int. Indices outside 0 to 2 are ignored without error.
		/// </summary>
		void IRecordAccessor.Set(int index, object value) {
            switch(index)
            {
				case 0:
					Version = (int)value;
					break;
				case 1:
					ActHistoryData = (int[])value;
					break;
				case 2:
					ItemSortedData = (bool[])value;
					break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
				case 0:
					Version = value;
					break;
            }

        }
	}
}

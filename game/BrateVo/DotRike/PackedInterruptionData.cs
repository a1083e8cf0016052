/*
 * Bundles an optional dungeon interruption record and an optional dungeon replay interruption
 * record into one serialisable object. TypeRepository learns both fields at indexes 0 and 1 and a
 * parameterless factory, after which the serialiser reads and writes them through Get and Set.
 * Once a MasterRepository is supplied through SetRepository, it is stored and handed down to
 * whichever of the two parts is present.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class PackedInterruptionData: IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;
        public DungeonInterruptionData DungeonInterruptionData { get; set; }
        public DungeonReplayInterruptionData DungeonReplayInterruptionData { get; set; }

        /// <summary>
        /// The registered factory calls this with no arguments, so both parts start as null until
        /// Set fills them.
        /// </summary>
        public PackedInterruptionData(
            DungeonInterruptionData dungeonInterruptionData = null,
            DungeonReplayInterruptionData dungeonReplayInterruptionData = null)
        {
            DungeonInterruptionData = dungeonInterruptionData;
            DungeonReplayInterruptionData = dungeonReplayInterruptionData;
        }

        static PackedInterruptionData()
        {
            TypeRepository.Register(
                typeof(PackedInterruptionData),
                new ComplexTypeInfo(
                    typeof(PackedInterruptionData),
                    new[]
                    {
                        new RecordFieldInfo(typeof(DungeonInterruptionData), "dungeon_interruption_data",0,false),
                        new RecordFieldInfo(typeof(DungeonReplayInterruptionData), "dungeon_replay_interruption_data",1,false),
                    },
                    -715350337,
                    () => new PackedInterruptionData(),
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.DungeonInterruptionData;
                case 1: return this.DungeonReplayInterruptionData;
            }
            // Indexes other than 0 and 1 fall through to null.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // Neither field is numeric, so any index yields a default Number.
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // A value of another type makes the cast throw InvalidCastException; null is
                // accepted and clears the part.
                case 0: DungeonInterruptionData = (DungeonInterruptionData)value; break;
                case 1: DungeonReplayInterruptionData = (DungeonReplayInterruptionData)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
        #endregion

        #region IDependent<MasterRepository>
        private MasterRepository MasterRepository => _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // Null-conditional calls skip a missing part, so the repository only reaches parts set
            // before this call; a part assigned later through Set does not receive it.
            DungeonInterruptionData?.SetRepository(repository);
            DungeonReplayInterruptionData?.SetRepository(repository);
        }
        #endregion
    }
}

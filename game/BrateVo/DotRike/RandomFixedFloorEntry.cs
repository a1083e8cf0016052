/*
 * Pairs a fixed floor id with a probability, and resolves that id to its FixedFloorMaster through
 * a MasterRepository. Both fields are ints, registered at indexes 0 and 1 and handled by both
 * accessor pairs. SetRepository only stores the repository, as there are no child records to pass
 * it to; FixedFloorMaster must be read only after that call, because until then the stored
 * repository is null and the lookup throws NullReferenceException.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class RandomFixedFloorEntry: IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;
        public int FixedFloorId { get; set; }

        public int Probability { get; set; }

        public RandomFixedFloorEntry(
            int fixedFloorId = 0,
            int probability = 0)
        {
            FixedFloorId = fixedFloorId;
            Probability = probability;
        }

        static RandomFixedFloorEntry()
        {
            TypeRepository.Register(
                typeof(RandomFixedFloorEntry),
                new ComplexTypeInfo(
                    typeof(RandomFixedFloorEntry),
                    new[]
                    {
                        new RecordFieldInfo(typeof(int), "fixed_floor_id",0,true),
                        new RecordFieldInfo(typeof(int), "probability",1,true),
                    },
                    -1279040017,
                    () => new RandomFixedFloorEntry(),
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return FixedFloorId;
                case 1: return Probability;
            }
            // Reached for any index other than 0 and 1.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return FixedFloorId;
                case 1: return Probability;
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing to int throws if value is null or of another boxed type.
                case 0: FixedFloorId = (int)value; break;
                case 1: Probability = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: FixedFloorId = value; break;
                case 1: Probability = value; break;
            }
        }
        #endregion

        #region IDependent<MasterRepository>
        private MasterRepository MasterRepository => _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        #endregion

        /// <summary>
        /// Looks the master up on every read, so a later SetRepository call or a changed
        /// FixedFloorId takes effect at once.
        /// </summary>
        public FixedFloorMaster FixedFloorMaster => MasterRepository.GetFixedFloor(FixedFloorId);
    }
}

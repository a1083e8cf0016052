/*
 * Holds one floor-trap row (id, setting id, trap id, probability, memo) and lets generic
 * serialization code read and write it by field position, as plain objects or as Number values.
 * The static constructor registers the field names and positions with the type repository once,
 * before the type is first used. The linked trap is looked up through a repository that must be
 * injected via SetRepository before TrapMaster is read.
 */
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class FloorTrapMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable, GeneratedCommon.IDependent<MasterRepository>
    {


        /// <summary>
        /// Stays null until SetRepository runs, so reading TrapMaster earlier throws a
        /// NullReferenceException.
        /// </summary>
        protected MasterRepository _masters;

        public int Id { get; set; }
        public int SettingId { get; set; }
        public int TrapId { get; set; }
        public int Probability { get; set; }
        public string Memo { get; set; }

        /// <summary>
        /// Every parameter has a default, so the registered factory's parameterless call builds a
        /// record with zeroed ints and a null memo.
        /// </summary>
        public FloorTrapMaster(
            int id = 0, 
            int settingId = 0, 
            int trapId = 0, 
            int probability = 0, 
            string memo = null)
        {
            this.Id = id;
            SettingId = settingId;
            TrapId = trapId;
            Probability = probability;
            Memo = memo;
        }


        /// <summary>
        /// Positions 0–4 given here must match the switch cases in Get, Set, GetNumber and
        /// SetNumber below, or values land in the wrong property.
        /// </summary>
        static FloorTrapMaster() {
            GeneratedCommon.Reflection.TypeRepository.Register(
                typeof(FloorTrapMaster),
                new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(FloorTrapMaster), ((System.Collections.Generic.IEnumerable<GeneratedCommon.Reflection.RecordFieldInfo>)(new GeneratedCommon.Reflection.RecordFieldInfo[] {
            new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true),
            new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "setting_id", 1, true),
            new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "trap_id", 2, true),
            new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "probability", 3, true),
            new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "memo", 4, false)})),
                1308672973,
                () => new FloorTrapMaster(),
                null));
        }

        /// <summary>
        /// An index outside 0–4 returns null instead of throwing; for example, Get(3) returns
        /// Probability boxed as an int and Get(5) returns null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            switch (index) {
                case 0:
                    return Id;
                case 1:
                    return SettingId;
                case 2:
                    return TrapId;
                case 3:
                    return Probability;
                case 4:
                    return Memo;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the four int fields have numeric forms, so index 4 (memo) and unknown indices yield
        /// default(Number).
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
                case 0:
                    return (GeneratedCommon.Serialization.Number)Id;
                case 1:
                    return (GeneratedCommon.Serialization.Number)SettingId;
                case 2:
                    return (GeneratedCommon.Serialization.Number)TrapId;
                case 3:
                    return (GeneratedCommon.Serialization.Number)Probability;
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// Indices 0–3 need a boxed int, since the unboxing cast throws InvalidCastException for a
        /// boxed long; index 4 takes a string or null, and unknown indices are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
                case 0:
                    Id = (int)value;
                    break;
                case 1:
                    SettingId = (int)value;
                    break;
                case 2:
                    TrapId = (int)value;
                    break;
                case 3:
                    Probability = (int)value;
                    break;
                case 4:
                    Memo = (string)value;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Index 4 and unknown indices fall through without any change, because memo has no numeric
        /// form.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
                case 0:
                    Id = (int)value;
                    break;
                case 1:
                    SettingId = (int)value;
                    break;
                case 2:
                    TrapId = (int)value;
                    break;
                case 3:
                    Probability = (int)value;
                    break;
            }
        }

        /// <summary>
        /// Callers using IIdentifiable see an Identity built from the int Id, while direct users of
        /// the class still see the int.
        /// </summary>
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id {
            get => WelneLio.Inventories.IdentityExtensions.ToIdentity(Id);
        }

        private MasterRepository MasterRepository => _masters;

        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// GetTrap(TrapId) runs again on every read, with nothing cached.
        /// </summary>
        public TrapMaster TrapMaster => this.MasterRepository.GetTrap(TrapId);
    }
}

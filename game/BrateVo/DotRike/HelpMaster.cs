/*
 * Holds one help master record and exposes its six columns to generic record code by position. The
 * static constructor registers the column table, and Get/Set and GetNumber/SetNumber map the same
 * indices 0–5 onto the properties, so the table, the switches and the constructor's parameter
 * order must change together. A MasterRepository handed in through SetRepository lets TipsMaster
 * turn TipsMasterId into the referenced record.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// マスターデータ# __ヘルプ__
    /// </summary>
    public class HelpMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        static HelpMaster()
        {
            // The index in each RecordFieldInfo is the case number used by the accessor switches
            // below. The entries flagged true are exactly indices 0, 2, 3 and 4, the ones the
            // number accessors handle, while the two string columns are flagged false. The factory
            // lambda builds an instance with every column at its default.
            TypeRepository.Register(typeof(HelpMaster), new ComplexTypeInfo(typeof(HelpMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(string), "title", 1, false), new RecordFieldInfo(typeof(int?), "drama_master_id", 2, true), new RecordFieldInfo(typeof(int?), "tips_master_id", 3, true), new RecordFieldInfo(typeof(bool), "is_repeat", 4, true), new RecordFieldInfo(typeof(string), "memo", 5, false), }, -139660858, () => new HelpMaster(0, null, null, null, false, null), null));
        }
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Title;
                case 2: return this.DramaMasterId;
                case 3: return this.TipsMasterId;
                case 4: return this.IsRepeat;
                case 5: return this.Memo;
                // An index outside 0–5 yields null rather than throwing, so a caller cannot tell
                // it apart from a null Title, Memo or nullable id.
                default: return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 2: return (Number)this.DramaMasterId;
                case 3: return (Number)this.TipsMasterId;
                case 4: return (Number)this.IsRepeat;
                // Title and Memo (indices 1 and 5) have no numeric form, so they fall through here
                // with unknown indices and give default(Number).
                default: return default(Number);
            }
        }
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Each case unboxes with a direct cast, so value must already have the column's
                // exact type. A boxed long for Id, or null for Id or IsRepeat, fails the cast.
                // Null is accepted for the nullable ids and the strings, and unknown indices are
                // ignored.
                case 0: this.Id = (int)value; break;
                case 1: this.Title = (string)value; break;
                case 2: this.DramaMasterId = (int?)value; break;
                case 3: this.TipsMasterId = (int?)value; break;
                case 4: this.IsRepeat = (bool)value; break;
                case 5: this.Memo = (string)value; break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Only the four columns with a numeric form can be written here; indices 1 and 5
                // and any out-of-range index are ignored without error.
                case 0: this.Id = (int)value; break;
                case 2: this.DramaMasterId = (int?)value; break;
                case 3: this.TipsMasterId = (int?)value; break;
                case 4: this.IsRepeat = (bool)value; break;
            }
        }
        public HelpMaster(int id = 0, string title = null, int? dramaMasterId = null, int? tipsMasterId = null, bool isRepeat = false, string memo = null)
        {
            this.Id = id;
            this.Title = title;
            this.DramaMasterId = dramaMasterId;
            this.TipsMasterId = tipsMasterId;
            this.IsRepeat = isRepeat;
            this.Memo = memo;
        }
        int id;
        int? dramaMasterId;
        int? tipsMasterId;
        bool isRepeat;
        /// <summary>
        /// ID
        /// </summary>
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        /// <summary>
        /// 表示名
        /// </summary>
        public string Title
        {
            get;
            set;
        }
        /// <summary>
        /// ドラマのマスターID
        /// </summary>
        public int? DramaMasterId
        {
            get
            {
                return this.dramaMasterId;
            }
            set
            {
                this.dramaMasterId = value;
            }
        }
        /// <summary>
        /// TipsのマスターID
        /// </summary>
        public int? TipsMasterId
        {
            get
            {
                return this.tipsMasterId;
            }
            set
            {
                this.tipsMasterId = value;
            }
        }
        public bool IsRepeat
        {
            get
            {
                return this.isRepeat;
            }
            set
            {
                this.isRepeat = value;
            }
        }
        public string Memo
        {
            get;
            set;
        }
        /// <summary>
        /// The identity seen by generic code is derived from Id alone; no other column takes part.
        /// </summary>
        Identity IIdentifiable.Id
        {
            get { return this.Id.ToIdentity(); }
        }
        /// <summary>
        /// マスターデータ参照の為のリポジトリ
        /// </summary>
        protected MasterRepository _masters;
        MasterRepository MasterRepository
        {
            get { return _masters; }
        }
        /// <summary>
        /// Within this class only TipsMaster reads the stored repository. Because _masters starts
        /// out null, this must be called before TipsMaster is read for a record whose TipsMasterId
        /// is set.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
        /// <summary>
        /// TipsMasterId が指す Tips
        /// </summary>
        public TipsMaster TipsMaster
        {
            // A null TipsMasterId short-circuits to null without touching the repository.
            // Otherwise the lookup goes through _masters; for example, TipsMasterId 7 asks the
            // repository for Tips 7.
            get { return this.TipsMasterId == null ? null : this.MasterRepository.GetTips(this.TipsMasterId); }
        }
    }
}

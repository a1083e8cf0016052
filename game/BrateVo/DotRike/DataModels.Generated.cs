/*
 * Defines request and response records for fetching master data. Each request carries one
 * GetMastersOption, and each response carries one array of master entries. Every class registers a
 * one-field description of itself with TypeRepository in its static constructor and exposes that
 * field through index-based Get and Set, so a caller holding only the accessor interfaces can read
 * and write it. No field here is numeric, so the Number accessors are empty. All responses except
 * the fixed-floor one also accept a MasterRepository through IDependent, keep it, and pass it on
 * to their Masters array when that array is present.
 */
namespace BrateVo.DotRike
{
    /// <summary>
    /// Request record with one field, Option. Position 0 in the registration and the case 0 in Get
    /// and Set all refer to it, so those three places must change together if a field is added or
    /// reordered.
    /// </summary>
    public class GetDramaMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        /// <summary>
        /// The only field; a request built through the parameterless path holds
        /// default(GetMastersOption) until it is assigned.
        /// </summary>
        public GetMastersOption Option { get; set; }
        /// <summary>
        /// The optional parameter lets the registered factory call this with no arguments, which
        /// gives a request whose Option is the type's default value.
        /// </summary>
        public GetDramaMastersRequest(GetMastersOption option = default)
        {
            Option = option;
        }
        /// <summary>
        /// Runs once, before the first instance is created or a static member is used;
        /// typeof(GetDramaMastersRequest) alone does not trigger it, so the registration below
        /// exists only after the type has been touched in one of those ways.
        /// </summary>
        static GetDramaMastersRequest()
        {
            // Registers a one-field description: field type GetMastersOption, serialized name
            // "option" (lower case, unlike the property), position 0, and a factory returning a
            // new instance with default contents.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetDramaMastersRequest), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetDramaMastersRequest), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, 2049482178, () => new GetDramaMastersRequest(), null));
        }
        /// <summary>
        /// Maps a field position to its value: 0 returns Option as object; any other index falls
        /// through to default, which is null here, instead of throwing.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Option;
            }
            return default;
        }
        /// <summary>
        /// No field of this record is numeric, so the switch has no cases and every index yields
        /// default(Number).
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        /// <summary>
        /// Writes by position: 0 casts value to GetMastersOption and stores it, so a value of
        /// another type throws InvalidCastException; any other index is ignored without error.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    Option = (GetMastersOption)value;
                    return;
            }
        }
        /// <summary>
        /// Empty for the same reason as GetNumber: with no numeric field, every call leaves the
        /// record unchanged.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
    /// <summary>
    /// Response record holding the fetched DramaMaster entries; besides the index accessors it
    /// implements IDependent, so a MasterRepository can be attached after construction.
    /// </summary>
    public class GetDramaMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>
    {
        /// <summary>
        /// Repository received through SetRepository; it stays null until that call, and it is
        /// protected so derived classes can read it.
        /// </summary>
        protected global::BrateVo.DotRike.MasterRepository _masters;
        /// <summary>
        /// May be null, as it is after the parameterless construction used by the registered
        /// factory.
        /// </summary>
        public global::BrateVo.DotRike.DramaMaster[] Masters { get; set; }
        public GetDramaMastersResponse(global::BrateVo.DotRike.DramaMaster[] masters = default)
        {
            Masters = masters;
        }
        static GetDramaMastersResponse()
        {
            // Describes the single field as a DramaMaster[] named "masters" at position 0; Get and
            // Set below use the same position.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetDramaMastersResponse), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetDramaMastersResponse), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DramaMaster[]), "masters", 0, false) }, 1199790859, () => new GetDramaMastersResponse(), null));
        }
        /// <summary>
        /// Returns the array reference itself, not a copy, so element changes made through the
        /// returned object are seen by this record.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Masters;
            }
            return default;
        }
        /// <summary>
        /// No numeric field, so every index returns default(Number).
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        /// <summary>
        /// Position 0 accepts null and so can clear the array; an object that cannot be cast to
        /// DramaMaster[] throws before Masters changes.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    Masters = (DramaMaster[])value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
        /// <summary>
        /// Private read-only view of the attached repository; it returns null until SetRepository
        /// has run.
        /// </summary>
        MasterRepository MasterRepository => _masters;
        /// <summary>
        /// Stores the repository first, then passes it on to the current array. An array assigned
        /// to Masters later, through the setter or Set, does not receive the repository unless
        /// SetRepository is called again.
        /// </summary>
        void GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository)
        {
            _masters = repository;
            // The null check skips the hand-off for a response without an array; an empty array is
            // still passed to DependentExtensions.SetRepository.
            if (Masters != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(Masters, repository);
        }
    }
    /// <summary>
    /// Same one-field shape as the other requests; it differs only in the type it registers, the
    /// integer passed to ComplexTypeInfo, and the factory.
    /// </summary>
    public class GetDungeonMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }
        public GetDungeonMastersRequest(GetMastersOption option = default)
        {
            Option = option;
        }
        static GetDungeonMastersRequest()
        {
            // The field name "option" and position 0 must stay in step with the cases in Get and
            // Set below.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetDungeonMastersRequest), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetDungeonMastersRequest), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, 148292273, () => new GetDungeonMastersRequest(), null));
        }
        /// <summary>
        /// Get(0) returns Option; for example, after new GetDungeonMastersRequest(opt), Get(0)
        /// returns opt and Get(1) returns null.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Option;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // The cast runs before the assignment, so a mismatched value throws and leaves
                    // Option unchanged.
                    Option = (GetMastersOption)value;
                    return;
            }
        }
        /// <summary>
        /// Nothing numeric to write, so the call has no effect for any index.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
    /// <summary>
    /// Holds DungeonMaster entries and, like the drama response, accepts a MasterRepository through
    /// IDependent and keeps it in _masters.
    /// </summary>
    public class GetDungeonMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>
    {
        protected global::BrateVo.DotRike.MasterRepository _masters;
        /// <summary>
        /// Set directly, through the constructor, or through Set(0, ...); none of these forwards an
        /// already attached repository to the new array.
        /// </summary>
        public global::BrateVo.DotRike.DungeonMaster[] Masters { get; set; }
        public GetDungeonMastersResponse(global::BrateVo.DotRike.DungeonMaster[] masters = default)
        {
            Masters = masters;
        }
        static GetDungeonMastersResponse()
        {
            // The registered factory builds an instance whose Masters is null, so code reading a
            // freshly built response must allow for null.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetDungeonMastersResponse), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetDungeonMastersResponse), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonMaster[]), "masters", 0, false) }, -1759930485, () => new GetDungeonMastersResponse(), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Masters;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Casting to DungeonMaster[] throws for an array of an unrelated element type;
                    // null is stored as is.
                    Masters = (DungeonMaster[])value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
        /// <summary>
        /// Returns the stored repository, or null if none has been attached yet.
        /// </summary>
        MasterRepository MasterRepository => _masters;
        void GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository)
        {
            _masters = repository;
            // Passing Masters on only when it exists means a repository attached to a response
            // whose Masters is null is kept in _masters but reaches no entries.
            if (Masters != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(Masters, repository);
        }
    }
    /// <summary>
    /// Request for enemy drop item masters; its single Option field at position 0 is the only value
    /// reachable through the accessors.
    /// </summary>
    public class GetEnemyDropItemMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }
        public GetEnemyDropItemMastersRequest(GetMastersOption option = default)
        {
            Option = option;
        }
        static GetEnemyDropItemMastersRequest()
        {
            // Registration pairs the type with its field list and a factory; the field list has
            // exactly one entry, matching the single case in Get and Set.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetEnemyDropItemMastersRequest), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetEnemyDropItemMastersRequest), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, 635709519, () => new GetEnemyDropItemMastersRequest(), null));
        }
        /// <summary>
        /// Returns Option for index 0 and null for every other index, including negative ones.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Option;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Throws InvalidCastException if value is not a GetMastersOption; other
                    // indexes fall out of the switch and nothing changes.
                    Option = (GetMastersOption)value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
    /// <summary>
    /// Response carrying EnemyDropItemMaster entries together with an optional MasterRepository
    /// supplied through IDependent.
    /// </summary>
    public class GetEnemyDropItemMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>
    {
        protected global::BrateVo.DotRike.MasterRepository _masters;
        public global::BrateVo.DotRike.EnemyDropItemMaster[] Masters { get; set; }
        public GetEnemyDropItemMastersResponse(global::BrateVo.DotRike.EnemyDropItemMaster[] masters = default)
        {
            Masters = masters;
        }
        static GetEnemyDropItemMastersResponse()
        {
            // Declares the field as EnemyDropItemMaster[] named "masters" at position 0.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetEnemyDropItemMastersResponse), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetEnemyDropItemMastersResponse), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(EnemyDropItemMaster[]), "masters", 0, false) }, -1734648181, () => new GetEnemyDropItemMastersResponse(), null));
        }
        /// <summary>
        /// Hands back the live array held by this record, or null when none is set.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Masters;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Replacing the array here does not pass _masters on to the new entries.
                    Masters = (EnemyDropItemMaster[])value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
        MasterRepository MasterRepository => _masters;
        /// <summary>
        /// Each call overwrites _masters, so the repository from the last call wins, and the
        /// current array, if any, is handed to DependentExtensions.SetRepository again.
        /// </summary>
        void GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository)
        {
            _masters = repository;
            if (Masters != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(Masters, repository);
        }
    }
    /// <summary>
    /// Request for enemy masters with the same single Option field as the other requests.
    /// </summary>
    public class GetEnemyMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }
        public GetEnemyMastersRequest(GetMastersOption option = default)
        {
            Option = option;
        }
        static GetEnemyMastersRequest()
        {
            // Static registration runs once per type, so repeated construction never registers
            // this type a second time.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetEnemyMastersRequest), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetEnemyMastersRequest), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, -577417137, () => new GetEnemyMastersRequest(), null));
        }
        /// <summary>
        /// Example: Set(0, opt) followed by Get(0) returns opt; Get(2) returns null because only
        /// position 0 exists.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Option;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // A value of another type throws here; indexes other than 0 are ignored
                    // silently.
                    Option = (GetMastersOption)value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
    /// <summary>
    /// Response holding EnemyMaster entries; it keeps the repository given through IDependent and
    /// forwards it to those entries' array.
    /// </summary>
    public class GetEnemyMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>
    {
        protected global::BrateVo.DotRike.MasterRepository _masters;
        public global::BrateVo.DotRike.EnemyMaster[] Masters { get; set; }
        public GetEnemyMastersResponse(global::BrateVo.DotRike.EnemyMaster[] masters = default)
        {
            Masters = masters;
        }
        static GetEnemyMastersResponse()
        {
            // Position 0 and the name "masters" here must match the case labels in Get and Set.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetEnemyMastersResponse), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetEnemyMastersResponse), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(EnemyMaster[]), "masters", 0, false) }, -1493296117, () => new GetEnemyMastersResponse(), null));
        }
        /// <summary>
        /// No copy is made; the caller receives the same array that Masters holds.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Masters;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Null is accepted and clears Masters; later SetRepository calls then skip the
                    // hand-off.
                    Masters = (EnemyMaster[])value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
        MasterRepository MasterRepository => _masters;
        /// <summary>
        /// With Masters holding three entries, the call stores the repository and passes that
        /// three-element array on once; with Masters null, only the field is set.
        /// </summary>
        void GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository)
        {
            _masters = repository;
            if (Masters != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(Masters, repository);
        }
    }
    /// <summary>
    /// Request for expedition masters; like every request here it has one field and no numeric
    /// fields.
    /// </summary>
    public class GetExpeditionMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }
        public GetExpeditionMastersRequest(GetMastersOption option = default)
        {
            Option = option;
        }
        static GetExpeditionMastersRequest()
        {
            // The factory supplied here calls the constructor with its default argument, so Option
            // starts as default(GetMastersOption).
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetExpeditionMastersRequest), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetExpeditionMastersRequest), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, -1811250746, () => new GetExpeditionMastersRequest(), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Option;
            }
            return default;
        }
        /// <summary>
        /// Always returns default(Number) because the switch has no cases.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Casting value to GetMastersOption throws for any other type before Option is
                    // assigned.
                    Option = (GetMastersOption)value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
    /// <summary>
    /// Response with ExpeditionMaster entries and an attached MasterRepository held in _masters.
    /// </summary>
    public class GetExpeditionMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>
    {
        protected global::BrateVo.DotRike.MasterRepository _masters;
        public global::BrateVo.DotRike.ExpeditionMaster[] Masters { get; set; }
        public GetExpeditionMastersResponse(global::BrateVo.DotRike.ExpeditionMaster[] masters = default)
        {
            Masters = masters;
        }
        static GetExpeditionMastersResponse()
        {
            // Declares one field, ExpeditionMaster[] named "masters", at position 0.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetExpeditionMastersResponse), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetExpeditionMastersResponse), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(ExpeditionMaster[]), "masters", 0, false) }, 487895255, () => new GetExpeditionMastersResponse(), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Masters;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Assigning here bypasses the repository hand-off, so call SetRepository again
                    // after replacing the array if the entries need it.
                    Masters = (ExpeditionMaster[])value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
        MasterRepository MasterRepository => _masters;
        /// <summary>
        /// Order matters: _masters is set before the array is handed on, so the repository is
        /// stored even if the array is null.
        /// </summary>
        void GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository)
        {
            _masters = repository;
            if (Masters != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(Masters, repository);
        }
    }
    /// <summary>
    /// Request for fixed-floor masters, holding one Option field at position 0.
    /// </summary>
    public class GetFixedFloorMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }
        public GetFixedFloorMastersRequest(GetMastersOption option = default)
        {
            Option = option;
        }
        static GetFixedFloorMastersRequest()
        {
            // Registers GetMastersOption as the field type under the name "option".
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetFixedFloorMastersRequest), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetFixedFloorMastersRequest), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, -689718793, () => new GetFixedFloorMastersRequest(), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Option;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Only position 0 is writable; other indexes are ignored.
                    Option = (GetMastersOption)value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
    /// <summary>
    /// Unlike the other responses, this one neither stores a MasterRepository nor implements
    /// IDependent, so no repository reaches its FixedFloorMaster entries through this record.
    /// </summary>
    public class GetFixedFloorMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public global::BrateVo.DotRike.FixedFloorMaster[] Masters { get; set; }
        public GetFixedFloorMastersResponse(global::BrateVo.DotRike.FixedFloorMaster[] masters = default)
        {
            Masters = masters;
        }
        static GetFixedFloorMastersResponse()
        {
            // Field position 0 is a FixedFloorMaster[] named "masters"; the factory gives an
            // instance whose Masters is null.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetFixedFloorMastersResponse), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetFixedFloorMastersResponse), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(FixedFloorMaster[]), "masters", 0, false) }, -1400753885, () => new GetFixedFloorMastersResponse(), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // Returns the array for index 0 and null for any other index.
                case 0:
                    return Masters;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Stores the cast array; a value that cannot be cast to FixedFloorMaster[]
                    // throws InvalidCastException.
                    Masters = (FixedFloorMaster[])value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
    /// <summary>
    /// Request for floor enemy masters with the same single Option field and accessor rules as the
    /// other requests.
    /// </summary>
    public class GetFloorEnemyMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }
        public GetFloorEnemyMastersRequest(GetMastersOption option = default)
        {
            Option = option;
        }
        static GetFloorEnemyMastersRequest()
        {
            // The name "option" and position 0 describe the field that Get and Set reach through
            // case 0.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetFloorEnemyMastersRequest), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetFloorEnemyMastersRequest), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, -1620313417, () => new GetFloorEnemyMastersRequest(), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Option;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // A mismatched value throws before assignment; other indexes change nothing.
                    Option = (GetMastersOption)value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
    /// <summary>
    /// Response carrying FloorEnemyMaster entries and the MasterRepository attached through
    /// IDependent.
    /// </summary>
    public class GetFloorEnemyMastersResponse : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>
    {
        protected global::BrateVo.DotRike.MasterRepository _masters;
        public global::BrateVo.DotRike.FloorEnemyMaster[] Masters { get; set; }
        public GetFloorEnemyMastersResponse(global::BrateVo.DotRike.FloorEnemyMaster[] masters = default)
        {
            Masters = masters;
        }
        static GetFloorEnemyMastersResponse()
        {
            // Describes the single field as FloorEnemyMaster[] at position 0, with a factory that
            // leaves Masters null.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetFloorEnemyMastersResponse), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetFloorEnemyMastersResponse), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(FloorEnemyMaster[]), "masters", 0, false) }, 737492563, () => new GetFloorEnemyMastersResponse(), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Masters;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Replacing Masters here does not pass along a repository that was attached
                    // earlier.
                    Masters = (FloorEnemyMaster[])value;
                    return;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
        MasterRepository MasterRepository => _masters;
        /// <summary>
        /// Keeps the repository, then passes it on to a non-null Masters array; a null array is
        /// skipped.
        /// </summary>
        void GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository)
        {
            _masters = repository;
            if (Masters != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(Masters, repository);
        }
    }
    /// <summary>
    /// Request for floor item masters; its single Option field, registration and cast rules mirror
    /// the other requests.
    /// </summary>
    public class GetFloorItemMastersRequest : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }
        public GetFloorItemMastersRequest(GetMastersOption option = default)
        {
            Option = option;
        }
        static GetFloorItemMastersRequest()
        {
            // One field entry at position 0 matches the single case used by Get and Set.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetFloorItemMastersRequest), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetFloorItemMastersRequest), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, 1823494248, () => new GetFloorItemMastersRequest(), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    // Returns Option for index 0 and null for any other index.
                    return Option;
            }
            return default;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default;
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    // Throws InvalidCastException for a value that is not a GetMastersOption;
                    // other indexes are ignored.
                    Option = (GetMastersOption)value;
                    return;
            }
        }
        /// <summary>
        /// No numeric fields, so this call never changes the record.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            }
        }
    }
}

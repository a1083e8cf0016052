/*
 * Defines drama data records (stop-music and stop-sound-effect actions, actors, actor display
 * settings, shake and fade effects, and a drama master) and registers each type's field list with
 * TypeRepository from its static constructor. Each record exposes its fields by index in two ways:
 * IRecordAccessor passes boxed objects, and IRecordNumberAccessor passes Number values for numeric
 * fields only. The indexes match the order of the registered RecordFieldInfo array, so generic
 * code can read and fill a record without per-type logic. DramaEffect is an abstract base whose
 * New factory picks a subclass from a DramaEffectType. DramaActorDisplay and DramaMaster receive a
 * MasterRepository through IDependent, and DramaMaster also passes it on to its Dramas.
 */
using GeneratedCommon.Dependency;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Stop-music action whose only field is the inherited Duration, exposed at index 0.
    /// </summary>
    public class DramaActionStopMusic : DramaAction, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        /// <summary>
        /// Reports StopMusic, so code holding a DramaAction can tell this subtype apart by value
        /// instead of by a type test.
        /// </summary>
        public override DramaActionType Discriminator { get { return DramaActionType.StopMusic; } }
        
        /// <summary>
        /// Calls base() and then assigns Duration, so whatever the base constructor leaves in
        /// Duration is overwritten, with null by default.
        /// </summary>
        public  DramaActionStopMusic  (double? duration = null): base()
        {
            Duration = duration;
        }

        /// <summary>
        /// Runs once, before the first instance is made or a static member is used, so this
        /// registration exists only after the type has been touched. The factory lambda builds an
        /// instance with every field null for the accessors to fill.
        /// </summary>
        static DramaActionStopMusic()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaActionStopMusic), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DramaActionStopMusic), new[]
            {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(double?), "duration", 0, true),
            }, -1221307504, () => new DramaActionStopMusic(), 11, null));
        }

        /// <summary>
        /// Index 0 is Duration, and any other index yields null instead of throwing.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            if (index == 0) return Duration;
            return null;
        }

        /// <summary>
        /// Only Duration is numeric here, so other indexes give a default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            if (index == 0) return (GeneratedCommon.Serialization.Number)Duration;
            return default(GeneratedCommon.Serialization.Number);
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            // Null clears Duration, while a boxed value of another type throws
            // InvalidCastException.
            if (index == 0) Duration = (double?)value;
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            if (index == 0) Duration = (double?)value;
        }
    }
    /// <summary>
    /// Adds Name at index 1 to the inherited Duration at index 0.
    /// </summary>
    public class DramaActionStopSoundEffect : DramaAction, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public override DramaActionType Discriminator { get { return DramaActionType.StopSoundEffect; } }
        
        public  DramaActionStopSoundEffect  (double? duration = null, string name = null): base()
        {
            Duration = duration;
            Name = name;
        }

        public string Name {get;set;}

        static DramaActionStopSoundEffect()
        {
            // The trailing flag of each RecordFieldInfo is true for the nullable number and false
            // for the string. The same pattern holds across these registrations: value-typed
            // fields are true, and string and array fields are false.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaActionStopSoundEffect), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DramaActionStopSoundEffect), new[]
            {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(double?), "duration", 0, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "name", 1, false),
            }, 1861057445, () => new DramaActionStopSoundEffect(), 13, null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return Name;
            }
            return null;
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            if (index == 0) return (GeneratedCommon.Serialization.Number)Duration;
            return default(GeneratedCommon.Serialization.Number);
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: Name = (string)value; break;
            }
        }

        /// <summary>
        /// Name has no numeric form, so SetNumber with index 1 does nothing, and Name must be
        /// written through Set.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            if (index == 0) Duration = (double?)value;
        }
    }
    /// <summary>
    /// Actor record with a numeric Id, a Name and a Portrait array. It is registered as a
    /// ComplexTypeInfo because it has no base class and no discriminator.
    /// </summary>
    public class DramaActor : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable
    {
        public int Id {get;set;}

        public string Name {get;set;}

        public Portrait[] Portraits {get;set;}

        /// <summary>
        /// Every parameter defaults, which lets the registered factory build an empty actor for
        /// later filling by index.
        /// </summary>
        public  DramaActor  (int id = 0, string name = null, Portrait[] portraits = null)
        {
            Id = id;
            Name = name;
            Portraits = portraits;
        }

        static DramaActor()
        {
            // The third argument of each RecordFieldInfo matches the case index the accessors
            // switch on, so reordering one without the other would route values into the wrong
            // properties.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaActor), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(DramaActor), new[]
            {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "name", 1, false),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Portrait[]), "portraits", 2, false),
            }, -754838906, () => new DramaActor(), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // Id comes back boxed, so changing the returned object does not touch the record;
                // only Set changes it.
                case 0: return Id;
                case 1: return Name;
                case 2: return Portraits;
                default: return null;
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            if (index == 0) return (GeneratedCommon.Serialization.Number)Id;
            return default(GeneratedCommon.Serialization.Number);
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing null to int throws NullReferenceException, so Id cannot be cleared
                // through Set, and a boxed long or other type throws InvalidCastException.
                case 0: Id = (int)value; break;
                case 1: Name = (string)value; break;
                case 2: Portraits = (Portrait[])value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            if (index == 0) Id = (int)value;
        }
 
        #pragma warning disable 108

        /// <summary>
        /// The explicit IIdentifiable.Id converts the int Id with ToIdentity on every read, so
        /// later changes to Id are reflected, while callers typed as DramaActor still see the int.
        /// </summary>
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id { get { return Id.ToIdentity(); } }
    }

    /// <summary>
    /// Says which actor to show and with which portrait, facial and sprite effects; every field
    /// except ActorId is nullable.
    /// </summary>
    public class DramaActorDisplay : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
    {
        /// <summary>
        /// Assigned only through IDependent.SetRepository and null until then.
        /// </summary>
        protected MasterRepository _masters;

        public int ActorId {get;set;}

        public int? PortraitId {get;set;}

        public int? FacialId {get;set;}

        public GeneratedCommon.Drama.SpriteEffects? SpriteEffects {get;set;}

        public  DramaActorDisplay  (int actorId = 0, int? portraitId = null, int? facialId = null, GeneratedCommon.Drama.SpriteEffects? spriteEffects = null)
        {
            ActorId = actorId;
            PortraitId = portraitId;
            FacialId = facialId;
            SpriteEffects = spriteEffects;
        }

        static DramaActorDisplay()
        {
            // Four fields, all flagged true: actor_id is a plain int, and the other three are
            // nullable.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaActorDisplay), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(DramaActorDisplay), new[]
            {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "actor_id", 0, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int?), "portrait_id", 1, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int?), "facial_id", 2, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GeneratedCommon.Drama.SpriteEffects?), "sprite_effects", 3, true),
            }, 669436550, () => new DramaActorDisplay(), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ActorId;
                case 1: return PortraitId;
                case 2: return FacialId;
                case 3: return SpriteEffects;
                default: return null;
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (GeneratedCommon.Serialization.Number)ActorId;
                case 1: return (GeneratedCommon.Serialization.Number)PortraitId;
                case 2: return (GeneratedCommon.Serialization.Number)FacialId;
                // SpriteEffects is an enum, so it is turned into its int value before conversion
                // and null stays null. For example, a value whose underlying int is 2 is returned
                // as Number 2.
                case 3: return (GeneratedCommon.Serialization.Number)(SpriteEffects.HasValue ? (int?)(int)SpriteEffects.Value : null);
                default: return default(GeneratedCommon.Serialization.Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: ActorId = (int)value; break;
                // A null boxed value clears PortraitId; among these fields only ActorId at index 0
                // throws on null.
                case 1: PortraitId = (int?)value; break;
                case 2: FacialId = (int?)value; break;
                case 3: SpriteEffects = (GeneratedCommon.Drama.SpriteEffects?)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0: ActorId = (int)value; break;
                case 1: PortraitId = (int?)value; break;
                case 2: FacialId = (int?)value; break;
                // Mirrors GetNumber by reading the Number as int? and casting it back to the enum,
                // so Number 2 gives (SpriteEffects)2 and null clears the field. Any int is
                // accepted, because C# enum casts do not check for a defined member.
                case 3:
                    var raw = (int?)value;
                    SpriteEffects = raw.HasValue ? (GeneratedCommon.Drama.SpriteEffects?)(GeneratedCommon.Drama.SpriteEffects)raw.Value : null;
                    break;
            }
        }

 #pragma warning restore 108
        private MasterRepository MasterRepository { get { return _masters; } }
        /// <summary>
        /// Only stores the repository, since this record holds no nested dependents to pass it to.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository) { _masters = repository; }
    }
    /// <summary>
    /// Abstract base for drama effects that carries the shared wait flag at index 0. Each subclass
    /// repeats that field at 0 and adds its own at 1.
    /// </summary>
    public abstract class DramaEffect : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        /// <summary>
        /// The base reports None, and each subclass overrides it with its own type.
        /// </summary>
        public virtual DramaEffectType Discriminator { get { return DramaEffectType.None; } }
        
        public static DramaEffect New(DramaEffectType disc)
        {
            switch (disc)
            {
                // default shares the Shake case, so None or any value other than Fade yields a
                // DramaEffectShake, never null. For example, New(DramaEffectType.None) returns a
                // Shake whose fields are all null.
                default:
                case DramaEffectType.Shake : return new DramaEffectShake();
                case DramaEffectType.Fade : return new DramaEffectFade();
            }
        }
        
        /// <summary>
        /// The subclasses call base() with the default null and then assign the flag themselves.
        /// </summary>
        public DramaEffect  (bool? isWaitReactionAfterEffect = null) : base()
        {
            IsWaitReactionAfterEffect = isWaitReactionAfterEffect;
        }

        public bool? IsWaitReactionAfterEffect {get;set;}

        static DramaEffect()
        {
            // Lists the same two subclasses that New can build, so keep this list and the switch
            // in step when adding an effect.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaEffect), new GeneratedCommon.Reflection.MergedBaseTypeInfo(typeof(DramaEffect), new[]
            {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool?), "is_wait_reaction_after_effect", 0, true),
            }, -302862081, new[] { typeof(DramaEffectShake), typeof(DramaEffectFade) }, null));
        }

        /// <summary>
        /// DramaEffectFade and DramaEffectShake re-declare both interfaces, so interface calls on
        /// them go to their own methods and not to these base versions.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            if (index == 0) return IsWaitReactionAfterEffect;
            return null;
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            if (index == 0) return (GeneratedCommon.Serialization.Number)IsWaitReactionAfterEffect;
            return default(GeneratedCommon.Serialization.Number);
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            if (index == 0) IsWaitReactionAfterEffect = (bool?)value;
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            if (index == 0) IsWaitReactionAfterEffect = (bool?)value;
        }
    }
    /// <summary>
    /// Fade effect that adds Mode at index 1. Mode is a non-nullable enum defaulting to
    /// FadeMode.In, which the registered factory also gets.
    /// </summary>
    public class DramaEffectFade : DramaEffect, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public override DramaEffectType Discriminator { get { return DramaEffectType.Fade; } }
        
        public  DramaEffectFade  (bool? isWaitReactionAfterEffect = null, FadeMode mode = FadeMode.In): base()
        {
            IsWaitReactionAfterEffect = isWaitReactionAfterEffect;
            Mode = mode;
        }

        public FadeMode Mode {get;set;}

        static DramaEffectFade()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaEffectFade), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DramaEffectFade), new[]
            {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool?), "is_wait_reaction_after_effect", 0, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(FadeMode), "mode", 1, true),
            }, -898547513, () => new DramaEffectFade(), 2, null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return IsWaitReactionAfterEffect;
                case 1: return Mode;
            }
            return null;
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (GeneratedCommon.Serialization.Number)IsWaitReactionAfterEffect;
                // Mode is not nullable, so it always converts through its int value.
                case 1: return (GeneratedCommon.Serialization.Number)(int)Mode;
            }
            return default(GeneratedCommon.Serialization.Number);
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: IsWaitReactionAfterEffect = (bool?)value; break;
                // A null value here throws when unboxing, because Mode cannot hold null.
                case 1: Mode = (FadeMode)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0: IsWaitReactionAfterEffect = (bool?)value; break;
                // The Number is read as int and cast to FadeMode, and any int is accepted.
                case 1: Mode = (FadeMode)(int)value; break;
            }
        }
    }
    /// <summary>
    /// Shake effect that adds an optional Distance at index 1.
    /// </summary>
    public class DramaEffectShake : DramaEffect, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public override DramaEffectType Discriminator { get { return DramaEffectType.Shake; } }
        
        public  DramaEffectShake  (bool? isWaitReactionAfterEffect = null, double? distance = null): base()
        {
            IsWaitReactionAfterEffect = isWaitReactionAfterEffect;
            Distance = distance;
        }

        public double? Distance {get;set;}

        static DramaEffectShake()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaEffectShake), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DramaEffectShake), new[]
            {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool?), "is_wait_reaction_after_effect", 0, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(double?), "distance", 1, true),
            }, -781364296, () => new DramaEffectShake(), 1, null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return IsWaitReactionAfterEffect;
                case 1: return Distance;
            }
            return null;
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (GeneratedCommon.Serialization.Number)IsWaitReactionAfterEffect;
                case 1: return (GeneratedCommon.Serialization.Number)Distance;
            }
            return default(GeneratedCommon.Serialization.Number);
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: IsWaitReactionAfterEffect = (bool?)value; break;
                case 1: Distance = (double?)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0: IsWaitReactionAfterEffect = (bool?)value; break;
                // Both fields are nullable numbers, so SetNumber covers every index, unlike the
                // records that also hold strings or arrays.
                case 1: Distance = (double?)value; break;
            }
        }
    }
    /// <summary>
    /// Top-level drama collection holding an Id, a Title and the Drama array. It is identifiable
    /// through IIdentifiable and receives a MasterRepository as a dependent.
    /// </summary>
    public class DramaMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable, GeneratedCommon.IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int Id {get;set;}

        public string Title {get;set;}

        public Drama[] Dramas {get;set;}

        public  DramaMaster  (int id = 0, string title = null, Drama[] dramas = null)
        {
            Id = id;
            Title = title;
            Dramas = dramas;
        }

        static DramaMaster()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaMaster), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(DramaMaster), new[]
            {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "title", 1, false),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Drama[]), "dramas", 2, false),
            }, 1056304248, () => new DramaMaster(), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Title;
                case 2: return Dramas;
                default: return null;
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            if (index == 0) return (GeneratedCommon.Serialization.Number)Id;
            return default(GeneratedCommon.Serialization.Number);
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Title = (string)value; break;
                case 2: Dramas = (Drama[])value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            if (index == 0) Id = (int)value;
        }
 
        #pragma warning disable 108

        /// <summary>
        /// Converted from the int Id on each read, as in DramaActor.
        /// </summary>
        WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id { get { return Id.ToIdentity(); } }
    
        private MasterRepository MasterRepository { get { return _masters; } }
        /// <summary>
        /// Stores the repository and then forwards it through the SetRepository extension on the
        /// Dramas array. A null array is skipped, so dramas assigned after this call receive the
        /// repository only if SetRepository is called again.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (Dramas != null) Dramas.SetRepository(repository);
        }
    }
}

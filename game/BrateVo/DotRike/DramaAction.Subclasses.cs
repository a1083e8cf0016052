/*
 * Defines drama action records, one class per kind of action. Each reports a fixed Discriminator
 * and carries Duration plus its own fields. A static constructor registers each class with
 * TypeRepository. The registration pairs each field's wire name with the slot index that the
 * accessor methods switch on, and supplies a factory that builds an instance with every field null
 * or default. Generic code then reads and writes fields by index, either as boxed objects through
 * IRecordAccessor or as Number through IRecordNumberAccessor, which covers only numeric, boolean
 * and enum fields. Two classes also accept a MasterRepository through IDependent, and
 * DramaActionShowActor passes it on to its Actor.
 */
using GeneratedCommon;
using GeneratedCommon.Drama;
using GeneratedCommon.Dependency;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 剧情动作：退场
    /// </summary>
    public class DramaActionExit : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Fixed per class with no setter, so the action's kind follows from its runtime type
        /// rather than from stored data.
        /// </summary>
        public override DramaActionType Discriminator {get => DramaActionType.Exit;}

        /// <summary>
        /// The base constructor receives default and Duration is assigned afterwards. For example,
        /// new DramaActionExit(1.5) ends with Duration 1.5, while new DramaActionExit() leaves it
        /// null.
        /// </summary>
        public DramaActionExit( double? duration = default ) : base( default )
        {
            Duration = duration;
        }

		/// <summary>
		/// Runs once, when the class is first initialized, so this type's registration exists only
		/// after the type has been touched. Each RecordFieldInfo pairs a type and wire name with
		/// the slot index used by the accessors below. Across this file its boolean flag is true
		/// for exactly the slots that GetNumber and SetNumber handle.
		/// </summary>
		static DramaActionExit()
		{
			TypeRepository.Register( typeof( DramaActionExit ),
			new MergedChildTypeInfo( typeof( DramaActionExit ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
					}
				, 98556923, () => new DramaActionExit( null )
				, 20
				, null));
		}

        /// <summary>
        /// Returns the slot's value boxed, so an unset Duration and an unknown index both come back
        /// as null and cannot be told apart.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				default: return null;
            }
        }

        /// <summary>
        /// An unknown index yields default(Number) rather than throwing.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				default: return default;
            }
        }

        /// <summary>
        /// Unboxing with (double?) accepts null or a boxed double only. A value of another type,
        /// such as a boxed int, throws InvalidCastException. Indices other than 0 are ignored
        /// without error.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
            }
        }

        /// <summary>
        /// Relies on Number's conversion to double? to fill the slot.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
            }
        }
    }

    /// <summary>
    /// 剧情动作：隐藏角色
    /// </summary>
    public class DramaActionHideActor : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Not nullable, unlike Animation, so when the argument is omitted it holds the enum's zero
        /// value rather than null.
        /// </summary>
        public PortraitAlignment Alignment {get;set;}
        public ActorAnimation? Animation {get;set;}

        public override DramaActionType Discriminator {get => DramaActionType.HideActor;}

        public DramaActionHideActor( double? duration = default, PortraitAlignment alignment = default, ActorAnimation? animation = default ) : base( default )
        {
            Duration = duration;
            Alignment = alignment;
            Animation = animation;
        }

		static DramaActionHideActor()
		{
			// Slot order is duration 0, alignment 1, animation 2. The switches below use these
			// same indices, and the factory passes null, default, null in that order.
			TypeRepository.Register( typeof( DramaActionHideActor ),
			new MergedChildTypeInfo( typeof( DramaActionHideActor ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
						,new RecordFieldInfo(typeof(PortraitAlignment), "alignment", 1, true)
						,new RecordFieldInfo(typeof(ActorAnimation?), "animation", 2, true)
					}
				, 588154549, () => new DramaActionHideActor( null, default, null )
				, 2
				, null));
		}

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return Alignment;
				case 2: return Animation;
				default: return null;
            }
        }

        /// <summary>
        /// Enums are exposed as their integer value: Alignment through (int), Animation through
        /// (int?), so an unset Animation stays null instead of becoming 0.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return (int)Alignment;
				case 2: return (int?)Animation;
				default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
				// Unboxing null into the non-nullable Alignment throws NullReferenceException,
				// whereas slots 0 and 2 accept null.
				case 1: Alignment = (PortraitAlignment)value; break;
				case 2: Animation = (ActorAnimation?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
				// Converts the Number to int and then to the enum. The cast does not check that
				// the integer names a defined member.
				case 1: Alignment = (PortraitAlignment)(int)value; break;
				// Goes through int? rather than int, matching the nullable Animation slot.
				case 2: Animation = (ActorAnimation?)(int?)value; break;
            }
        }
    }

    /// <summary>
    /// 剧情动作：载入子剧情
    /// </summary>
    public class DramaActionLoadSection : DramaAction, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public string SectionIdentifier {get;set;}

        public override DramaActionType Discriminator {get => DramaActionType.LoadSection;}

        public DramaActionLoadSection( double? duration = default, string sectionIdentifier = default ) : base( default )
        {
            Duration = duration;
            SectionIdentifier = sectionIdentifier;
        }

		static DramaActionLoadSection()
		{
			// section_identifier is flagged false and has no case in GetNumber or SetNumber, so it
			// can be reached only through Get and Set.
			TypeRepository.Register( typeof( DramaActionLoadSection ),
			new MergedChildTypeInfo( typeof( DramaActionLoadSection ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
						,new RecordFieldInfo(typeof(string), "section_identifier", 1, false)
					}
				, -1416757297, () => new DramaActionLoadSection( null, null )
				, 21
				, null));
		}

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return SectionIdentifier;
				default: return null;
            }
        }

        /// <summary>
        /// Index 1 falls to default, because the string slot has no Number form.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
				// The (string) cast passes null through; any non-string value throws
				// InvalidCastException.
				case 1: SectionIdentifier = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
            }
        }

        /// <summary>
        /// Only stores the repository in the inherited _masters field; no other member of this
        /// action receives it.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
    }

    /// <summary>
    /// 剧情动作：设置信息框显隐
    /// </summary>
    public class DramaActionMessageWindow : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public bool? Visibility {get;set;}

        public override DramaActionType Discriminator {get => DramaActionType.MessageWindow;}

        public DramaActionMessageWindow( double? duration = default, bool? visibility = default ) : base( default )
        {
            Duration = duration;
            Visibility = visibility;
        }

		static DramaActionMessageWindow()
		{
			TypeRepository.Register( typeof( DramaActionMessageWindow ),
			new MergedChildTypeInfo( typeof( DramaActionMessageWindow ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
						,new RecordFieldInfo(typeof(bool?), "visibility", 1, true)
					}
				, 353200994, () => new DramaActionMessageWindow( null, null )
				, 5
				, null));
		}

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return Visibility;
				default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				// Visibility is the only boolean slot in this file that is routed through Number,
				// via Number's conversion from bool?.
				case 1: return Visibility;
				default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
				case 1: Visibility = (bool?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
				// Depends on Number converting to bool?; a null Visibility is possible only if
				// that conversion yields null.
				case 1: Visibility = value; break;
            }
        }
    }

    /// <summary>
    /// 剧情动作：播放BGM
    /// </summary>
    public class DramaActionPlayMusic : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public string Name {get;set;}
        public int? LoopCount {get;set;}
        public double? Volume {get;set;}

        public override DramaActionType Discriminator {get => DramaActionType.PlayMusic;}

        public DramaActionPlayMusic( double? duration = default, string name = default, int? loopCount = default, double? volume = default ) : base( default )
        {
            Duration = duration;
            Name = name;
            LoopCount = loopCount;
            Volume = volume;
        }

		static DramaActionPlayMusic()
		{
			// The field layout matches DramaActionPlaySoundEffect's. The registrations differ only
			// in the type, the factory and the two integer arguments.
			TypeRepository.Register( typeof( DramaActionPlayMusic ),
			new MergedChildTypeInfo( typeof( DramaActionPlayMusic ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
						,new RecordFieldInfo(typeof(string), "name", 1, false)
						,new RecordFieldInfo(typeof(int?), "loop_count", 2, true)
						,new RecordFieldInfo(typeof(double?), "volume", 3, true)
					}
				, 202747423, () => new DramaActionPlayMusic( null, null, null, null )
				, 10
				, null));
		}

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return Name;
				case 2: return LoopCount;
				case 3: return Volume;
				default: return null;
            }
        }

        /// <summary>
        /// Slot 1 (Name) has no case, so GetNumber(1) returns default(Number) even when Name is
        /// set.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 2: return LoopCount;
				case 3: return Volume;
				default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
				case 1: Name = (string)value; break;
				case 2: LoopCount = (int?)value; break;
				case 3: Volume = (double?)value; break;
            }
        }

        /// <summary>
        /// SetNumber(1, ...) does nothing; Name can be changed only through Set or the constructor.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
				case 2: LoopCount = value; break;
				case 3: Volume = value; break;
            }
        }
    }

    /// <summary>
    /// 剧情动作：播放SE
    /// </summary>
    public class DramaActionPlaySoundEffect : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public string Name {get;set;}
        public int? LoopCount {get;set;}
        public double? Volume {get;set;}

        public override DramaActionType Discriminator {get => DramaActionType.PlaySoundEffect;}

        public DramaActionPlaySoundEffect( double? duration = default, string name = default, int? loopCount = default, double? volume = default ) : base( default )
        {
            Duration = duration;
            Name = name;
            LoopCount = loopCount;
            Volume = volume;
        }

		static DramaActionPlaySoundEffect()
		{
			// Same four slots and flags as DramaActionPlayMusic, so index-based code written for
			// one type reads the other identically.
			TypeRepository.Register( typeof( DramaActionPlaySoundEffect ),
			new MergedChildTypeInfo( typeof( DramaActionPlaySoundEffect ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
						,new RecordFieldInfo(typeof(string), "name", 1, false)
						,new RecordFieldInfo(typeof(int?), "loop_count", 2, true)
						,new RecordFieldInfo(typeof(double?), "volume", 3, true)
					}
				, 1702829676, () => new DramaActionPlaySoundEffect( null, null, null, null )
				, 12
				, null));
		}

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return Name;
				case 2: return LoopCount;
				case 3: return Volume;
				default: return null;
            }
        }

        /// <summary>
        /// As in DramaActionPlayMusic, the string slot at index 1 is skipped here and in SetNumber.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 2: return LoopCount;
				case 3: return Volume;
				default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
				case 1: Name = (string)value; break;
				case 2: LoopCount = (int?)value; break;
				case 3: Volume = (double?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
				case 2: LoopCount = value; break;
				case 3: Volume = value; break;
            }
        }
    }

    /// <summary>
    /// 剧情动作：显示角色
    /// </summary>
    public class DramaActionShowActor : DramaAction, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public PortraitAlignment Alignment {get;set;}
        /// <summary>
        /// The one reference-typed field here that SetRepository forwards the repository to.
        /// </summary>
        public DramaActorDisplay Actor {get;set;}
        public ActorAnimation? Animation {get;set;}

        public override DramaActionType Discriminator {get => DramaActionType.ShowActor;}

        public DramaActionShowActor( double? duration = default, PortraitAlignment alignment = default, DramaActorDisplay actor = default, ActorAnimation? animation = default ) : base( default )
        {
            Duration = duration;
            Alignment = alignment;
            Actor = actor;
            Animation = animation;
        }

		static DramaActionShowActor()
		{
			// The actor slot sits at index 2, between two Number-capable slots, so the Number
			// switches below jump from case 1 to case 3.
			TypeRepository.Register( typeof( DramaActionShowActor ),
			new MergedChildTypeInfo( typeof( DramaActionShowActor ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
						,new RecordFieldInfo(typeof(PortraitAlignment), "alignment", 1, true)
						,new RecordFieldInfo(typeof(DramaActorDisplay), "actor", 2, false)
						,new RecordFieldInfo(typeof(ActorAnimation?), "animation", 3, true)
					}
				, 162507219, () => new DramaActionShowActor( null, default, null, null )
				, 1
				, null));
		}

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return Alignment;
				case 2: return Actor;
				case 3: return Animation;
				default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return (int)Alignment;
				case 3: return (int?)Animation;
				default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
				case 1: Alignment = (PortraitAlignment)value; break;
				// Stores the given object by reference. A SetRepository call made after this
				// assignment reaches it, but one made before does not.
				case 2: Actor = (DramaActorDisplay)value; break;
				case 3: Animation = (ActorAnimation?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
				case 1: Alignment = (PortraitAlignment)(int)value; break;
				case 3: Animation = (ActorAnimation?)(int?)value; break;
            }
        }

        /// <summary>
        /// Stores the repository, then pushes it into Actor when Actor is non-null. An Actor
        /// assigned later gets no repository unless this method is called again.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
if (Actor != null) DependentExtensions.SetRepository<MasterRepository>(Actor, repository);
        }
    }

    /// <summary>
    /// 剧情动作：显示旁白
    /// </summary>
    public class DramaActionShowNarration : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public int? NarrationId {get;set;}
        public Color? BackgroundColor {get;set;}
        public DramaMessage[] Messages {get;set;}

        public override DramaActionType Discriminator {get => DramaActionType.ShowNarration;}

        public DramaActionShowNarration( double? duration = default, int? narrationId = default, Color? backgroundColor = default, DramaMessage[] messages = default ) : base( default )
        {
            Duration = duration;
            NarrationId = narrationId;
            BackgroundColor = backgroundColor;
            Messages = messages;
        }

		/// <summary>
		/// Both background_color and messages are flagged false, so only duration and narration_id
		/// have Number forms.
		/// </summary>
		static DramaActionShowNarration()
		{
			TypeRepository.Register( typeof( DramaActionShowNarration ),
			new MergedChildTypeInfo( typeof( DramaActionShowNarration ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
						,new RecordFieldInfo(typeof(int?), "narration_id", 1, true)
						,new RecordFieldInfo(typeof(Color?), "background_color", 2, false)
						,new RecordFieldInfo(typeof(DramaMessage[]), "messages", 3, false)
					}
				, 1798031578, () => new DramaActionShowNarration( null, null, null, null )
				, 30
				, null));
		}

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				case 1: return NarrationId;
				case 2: return BackgroundColor;
				case 3: return Messages;
				default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				// NarrationId is int?, so a missing id is passed on through Number's nullable
				// conversion rather than as 0.
				case 1: return NarrationId;
				default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
				case 1: NarrationId = (int?)value; break;
				// Accepts null or a boxed Color; any other type throws InvalidCastException.
				case 2: BackgroundColor = (Color?)value; break;
				// Stores the caller's array itself, not a copy, so later changes to that array are
				// visible through Messages.
				case 3: Messages = (DramaMessage[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
				// Slots 2 and 3 are absent here, so a Number write to BackgroundColor or Messages
				// has no effect.
				case 1: NarrationId = value; break;
            }
        }
    }

    /// <summary>
    /// 剧情动作：停止所有SE
    /// </summary>
    public class DramaActionStopAllSoundEffects : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public override DramaActionType Discriminator {get => DramaActionType.StopAllSoundEffects;}

        public DramaActionStopAllSoundEffects( double? duration = default ) : base( default )
        {
            Duration = duration;
        }

		static DramaActionStopAllSoundEffects()
		{
			// Like DramaActionExit, this registers a single duration slot, and its factory builds
			// the action with Duration null.
			TypeRepository.Register( typeof( DramaActionStopAllSoundEffects ),
			new MergedChildTypeInfo( typeof( DramaActionStopAllSoundEffects ), new RecordFieldInfo[]{
						new RecordFieldInfo(typeof(double?), "duration", 0, true)
					}
				, 1542737813, () => new DramaActionStopAllSoundEffects( null )
				, 14
				, null));
		}

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				default: return null;
            }
        }

        /// <summary>
        /// Only index 0 exists; every other index returns default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
				case 0: return Duration;
				default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
				
				case 0: Duration = (double?)value; break;
            }
        }

        /// <summary>
        /// Writes to any index other than 0 are ignored, since Duration is this action's only slot.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
				
				case 0: Duration = value; break;
            }
        }
    }
}

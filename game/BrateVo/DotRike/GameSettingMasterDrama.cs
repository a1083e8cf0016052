/*
 * Carries the defaults for drama playback: action and message-wait durations, the default actor
 * animation and font size, font size settings and the list of actors. The static constructor
 * registers seven indexed fields with TypeRepository, along with a parameterless factory. The
 * object accessors cover all seven fields. The numeric accessors cover only the five scalar ones
 * and pass the two enums through Int32. A new field needs matching entries in the registration and
 * in each switch.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Drama;


namespace BrateVo.DotRike
{
	public class GameSettingMasterDrama : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
	{
		public override GameSettingMasterType Discriminator => GameSettingMasterType.Drama;
		public Double DefaultActionDuration { get; set; }
		public ActorAnimation DefaultAnimation { get; set; }
		public Double DefaultMessageWaitDuration { get; set; }
		public FontSizeType DefaultFontSize { get; set; }
		public FontSizeSetting FontSizeSetting { get; set; }
		public DramaActor[] Actors { get; set; }

		/// <summary>
		/// FontSizeSetting and Actors default to null, so readers must handle a record whose
		/// reference fields were never set. The base is given 0 before Id is assigned here.
		/// </summary>
		public GameSettingMasterDrama(
			Int32 id = 0,
			Double defaultActionDuration = 0,
			ActorAnimation defaultAnimation = default(ActorAnimation),
			Double defaultMessageWaitDuration = 0,
			FontSizeType defaultFontSize = FontSizeType.Small,
			FontSizeSetting fontSizeSetting = null,
			DramaActor[] actors = null
		) : base(0)
		{
			this.Id = id;
			this.DefaultActionDuration = defaultActionDuration;
			this.DefaultAnimation = defaultAnimation;
			this.DefaultMessageWaitDuration = defaultMessageWaitDuration;
			this.DefaultFontSize = defaultFontSize;
			this.FontSizeSetting = fontSizeSetting;
			this.Actors = actors;
		}

		static GameSettingMasterDrama()
		{
			// The final flag is true for the five scalar fields that the numeric accessors handle.
			// It is false for font_size_setting and actors, which those accessors skip.
			TypeRepository.Register(typeof(GameSettingMasterDrama), new MergedChildTypeInfo(typeof(GameSettingMasterDrama), new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(Int32), "id", 0, true),
				new RecordFieldInfo(typeof(Double), "default_action_duration", 1, true),
				new RecordFieldInfo(typeof(ActorAnimation), "default_animation", 2, true),
				new RecordFieldInfo(typeof(Double), "default_message_wait_duration", 3, true),
				new RecordFieldInfo(typeof(FontSizeType), "default_font_size", 4, true),
				new RecordFieldInfo(typeof(FontSizeSetting), "font_size_setting", 5, false),
				new RecordFieldInfo(typeof(DramaActor[]), "actors", 6, false),
			}, -964545941, () => new GameSettingMasterDrama(), 1));
		}

		object IRecordAccessor.Get(Int32 index)
		{
			switch(index)
			{
				case 0: return Id;
				case 1: return DefaultActionDuration;
				case 2: return DefaultAnimation;
				case 3: return DefaultMessageWaitDuration;
				case 4: return DefaultFontSize;
				case 5: return FontSizeSetting;
				case 6: return Actors;
				default: return null;
			}
		}

		/// <summary>
		/// The enums are converted to Int32 first. Indices 5 and 6 fall through to default(Number),
		/// because the settings object and the actor array have no numeric form.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch(index)
			{
				case 0: return Id;
				case 1: return DefaultActionDuration;
				case 2: return (Int32)DefaultAnimation;
				case 3: return DefaultMessageWaitDuration;
				case 4: return (Int32)DefaultFontSize;
				default: return default(Number);
			}
		}

		/// <summary>
		/// The reference fields take the object as given, so passing null clears them. Passing null
		/// for a value-type index throws NullReferenceException when it is unboxed.
		/// </summary>
		void IRecordAccessor.Set(Int32 index, object value)
		{
			switch(index)
			{
				case 0: Id = (Int32)value; break;
				case 1: DefaultActionDuration = (Double)value; break;
				case 2: DefaultAnimation = (ActorAnimation)value; break;
				case 3: DefaultMessageWaitDuration = (Double)value; break;
				case 4: DefaultFontSize = (FontSizeType)value; break;
				case 5: FontSizeSetting = (FontSizeSetting)value; break;
				case 6: Actors = (DramaActor[])value; break;
			}
		}

		/// <summary>
		/// For the enum indices the Number is cast to Int32 and then to the enum, so any integer is
		/// accepted even if it has no named enum value. Indices 5 and 6 are ignored.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch(index)
			{
				case 0: Id = (Int32)value; break;
				case 1: DefaultActionDuration = (Double)value; break;
				case 2: DefaultAnimation = (ActorAnimation)(Int32)value; break;
				case 3: DefaultMessageWaitDuration = (Double)value; break;
				case 4: DefaultFontSize = (FontSizeType)(Int32)value; break;
			}
		}
	}
}

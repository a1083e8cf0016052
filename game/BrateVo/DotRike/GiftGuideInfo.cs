/*
 * Pairs a DramaActorDisplay with a message string as a record of two fields at indexes 0 and 1.
 * The static constructor registers both with TypeRepository, Get/Set map the indexes to Actor and
 * Message, and neither field has a numeric form. SetRepository stores the MasterRepository and
 * passes it on to Actor.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GiftGuideInfo : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public DramaActorDisplay Actor { get; set; }
		public string Message { get; set; }

		public GiftGuideInfo(
			DramaActorDisplay actor = null,
			string message = null
		)
		{
			Actor = actor;
			Message = message;
		}

		static GiftGuideInfo()
		{
			TypeRepository.Register(typeof(GiftGuideInfo),
				new ComplexTypeInfo(typeof(GiftGuideInfo),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(DramaActorDisplay), "actor", 0, false),
						new RecordFieldInfo(typeof(string), "message", 1, false),
					},
					-1413237621, () => new GiftGuideInfo()));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => Actor,
			1 => Message,
			_ => null,
		};
		Number IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			_ => default,
		};
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Actor = (DramaActorDisplay)value; break;
				case 1: Message = (string)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
	
		protected MasterRepository _masters;
		private MasterRepository MasterRepository => _masters;
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// Skipped when Actor is null. An Actor set after this call does not receive the
			// repository unless SetRepository is called again.
			Actor?.SetRepository(repository);
		}
	
	}
}

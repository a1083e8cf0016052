/*
 * Pairs a character master id with a gift master id and resolves each id to its master through a
 * MasterRepository. Both ids are registered with TypeRepository at indexes 0 and 1 with the flag
 * set to true, and both the object and the Number accessors serve those indexes. The two lookups
 * use the repository stored by SetRepository, so that call has to come first.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GiftForEachCharacter : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public int CharacterMasterId { get; set; }
		public int GiftMasterId { get; set; }

		public GiftForEachCharacter(
			int characterMasterId = 0,
			int giftMasterId = 0
		)
		{
			CharacterMasterId = characterMasterId;
			GiftMasterId = giftMasterId;
		}

		static GiftForEachCharacter()
		{
			TypeRepository.Register(typeof(GiftForEachCharacter),
				new ComplexTypeInfo(typeof(GiftForEachCharacter),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(int), "character_master_id", 0, true),
						new RecordFieldInfo(typeof(int), "gift_master_id", 1, true),
					},
					-716587526, () => new GiftForEachCharacter()));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => CharacterMasterId,
			1 => GiftMasterId,
			_ => null,
		};
		Number IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			0 => CharacterMasterId,
			1 => GiftMasterId,
			_ => default,
		};
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// Unboxing needs a boxed int: a null value throws NullReferenceException and a
				// boxed value of another type throws InvalidCastException.
				case 0: CharacterMasterId = (int)value; break;
				case 1: GiftMasterId = (int)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: CharacterMasterId = (int)value; break;
				case 1: GiftMasterId = (int)value; break;
			}
		}
	
		protected MasterRepository _masters;
		private MasterRepository MasterRepository => _masters;
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	
		/// <summary>
		/// Looks the master up again on every read. Before SetRepository runs, _masters is null.
		/// </summary>
		public CharacterMaster CharacterMaster => MasterRepository.GetCharacter(CharacterMasterId);
		public GiftMaster GiftMaster => MasterRepository.GetGift(GiftMasterId);
	}
}

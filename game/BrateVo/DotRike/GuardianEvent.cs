/*
 * Holds an occurrence turn, a message and an optional guardian enemy master id, and resolves that
 * id to an EnemyMaster through a stored MasterRepository. The static constructor registers the
 * three fields with TypeRepository at indexes 0 to 2. The turn and the nullable id are also served
 * by GetNumber and SetNumber.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GuardianEvent : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public int OccurrenceTurn { get; set; }
		public string Message { get; set; }
		/// <summary>
		/// null:なし
		/// </summary>
		public int? GuardianEnemyMasterId { get; set; }

		public GuardianEvent(
			int occurrenceTurn = 0,
			string message = null,
			int? guardianEnemyMasterId = null
		)
		{
			OccurrenceTurn = occurrenceTurn;
			Message = message;
			GuardianEnemyMasterId = guardianEnemyMasterId;
		}

		static GuardianEvent()
		{
			TypeRepository.Register(typeof(GuardianEvent),
				new ComplexTypeInfo(typeof(GuardianEvent),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(int), "occurrence_turn", 0, true),
						new RecordFieldInfo(typeof(string), "message", 1, false),
						new RecordFieldInfo(typeof(int?), "guardian_enemy_master_id", 2, true),
					},
					-210511327, () => new GuardianEvent()));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => OccurrenceTurn,
			1 => Message,
			2 => GuardianEnemyMasterId,
			_ => null,
		};
		Number IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			0 => OccurrenceTurn,
			2 => (Number)GuardianEnemyMasterId,
			_ => default,
		};
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: OccurrenceTurn = (int)value; break;
				case 1: Message = (string)value; break;
				// A null value leaves the id null, and a boxed int unboxes into int? as well.
				case 2: GuardianEnemyMasterId = (int?)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: OccurrenceTurn = (int)value; break;
				case 2: GuardianEnemyMasterId = (int?)value; break;
			}
		}
	
		protected MasterRepository _masters;
		private MasterRepository MasterRepository => _masters;
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	
		/// <summary>
		/// Returns null without touching the repository when the id is null, so an event with no
		/// guardian works before SetRepository. A set id needs the repository, which is null until
		/// then.
		/// </summary>
		public EnemyMaster EnemyMaster => GuardianEnemyMasterId is null ? null : MasterRepository.GetEnemy(GuardianEnemyMasterId);
	}
}

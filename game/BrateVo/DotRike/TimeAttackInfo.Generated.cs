/*
 * Holds two ints, a target time in seconds and a gift master id. Both are exposed by index to
 * serialization, and the id resolves to a GiftMaster through a MasterRepository. SetRepository
 * must run before the GiftMaster property is read, because the lookup goes through _masters.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public partial class TimeAttackInfo : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;

		public int TargetSeconds { get; set; }
		public int GiftMasterId { get; set; }

		public TimeAttackInfo(int targetSeconds = 0, int giftMasterId = 0)
		{
			TargetSeconds = targetSeconds;
			GiftMasterId = giftMasterId;
		}

		static TimeAttackInfo()
		{
			TypeRepository.Register(typeof(TimeAttackInfo), new ComplexTypeInfo(typeof(TimeAttackInfo), new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(int), "target_seconds", 0, true),
				new RecordFieldInfo(typeof(int), "gift_master_id", 1, true),
			}, -327376194, () => new TimeAttackInfo(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return TargetSeconds;
				case 1: return GiftMasterId;
			}
			// An index other than 0 or 1 falls through the switch and yields null.
			return null;
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)TargetSeconds;
				case 1: return (Number)GiftMasterId;
			}
			return default(Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: TargetSeconds = (int)value; break;
				case 1: GiftMasterId = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: TargetSeconds = (int)value; break;
				case 1: GiftMasterId = (int)value; break;
			}
		}

		private MasterRepository MasterRepository => _masters;

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		/// <summary>
		/// Looks the gift up on every read instead of caching it. If no repository has been set,
		/// for example on a freshly created instance before SetRepository, _masters is null and
		/// this access throws NullReferenceException.
		/// </summary>
		public GiftMaster GiftMaster => MasterRepository.GetGift(GiftMasterId);
	}
}

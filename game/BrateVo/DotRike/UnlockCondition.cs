/*
 * Models an unlock condition as one of three record kinds that share an abstract base. New picks
 * the concrete kind from a discriminator, and each kind's static constructor registers its field
 * list, factory and discriminator number with TypeRepository. The index-based accessors then read
 * and write the fields by position. A master repository is injected through
 * IDependent.SetRepository into the shared _masters field. The lookup properties resolve their ids
 * through that field, so SetRepository must run before those properties are read.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// アンロック条件
	/// </summary>
	public abstract class UnlockCondition : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		/// <summary>
		/// Shared by all subclasses and assigned only through SetRepository; it stays null until
		/// then.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>
		/// 条件の種類
		/// </summary>
		public virtual UnlockConditionType Discriminator { get { return default(UnlockConditionType); } }

		/// <summary>
		/// 種類に応じたインスタンスを生成する。
		/// </summary>
		public static UnlockCondition New(UnlockConditionType disc)
		{
			// Any value other than Expedition or Paid falls to the default branch and yields an
			// UnlockConditionDungeon, so New never returns null.
			switch (disc)
			{
				case UnlockConditionType.Expedition:
					return new UnlockConditionExpedition();
				case UnlockConditionType.Paid:
					return new UnlockConditionPaid();
				default:
					return new UnlockConditionDungeon();
			}
		}

		/// <summary>
		/// Registers the base with an empty field list and names the three concrete subtypes. Like
		/// any static constructor, this runs only when the type is first used, not at program
		/// start.
		/// </summary>
		static UnlockCondition()
		{
			TypeRepository.Register(typeof(UnlockCondition), new MergedBaseTypeInfo(
				typeof(UnlockCondition),
				new RecordFieldInfo[0],
				2113759415,
				new[] { typeof(UnlockConditionDungeon), typeof(UnlockConditionExpedition), typeof(UnlockConditionPaid) },
				null));
		}

		/// <summary>
		/// The base has no fields, so reads give null or default. Each subclass re-lists the
		/// interfaces and supplies its own explicit members, and those take precedence for its
		/// instances.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			return null;
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			return default(Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
		}

		/// <summary>
		/// Subclass lookup properties call through this getter; with no repository set, it returns
		/// null and those calls throw NullReferenceException.
		/// </summary>
		protected MasterRepository MasterRepository { get { return _masters; } }

		/// <summary>
		/// Every subclass reimplements this with the same assignment, so either path writes the one
		/// shared field.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		/// <summary>
		/// Protected, so instances come only from subclasses or New.
		/// </summary>
		protected UnlockCondition()
		{
		}
	}

	/// <summary>
	/// ダンジョンのクリアによるアンロック条件
	/// </summary>
	public class UnlockConditionDungeon : UnlockCondition, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		/// <summary>
		/// Must match the case New uses for this kind: any unmatched value also produces this
		/// class.
		/// </summary>
		public override UnlockConditionType Discriminator { get { return UnlockConditionType.Dungeon; } }

		public int DungeonMasterId { get; set; }

		public int Count { get; set; }

		/// <summary>
		/// The zero defaults let the registered factory build an empty instance that the accessors
		/// then fill by index.
		/// </summary>
		public UnlockConditionDungeon(int dungeonMasterId = 0, int count = 0)
		{
			DungeonMasterId = dungeonMasterId;
			Count = count;
		}

		static UnlockConditionDungeon()
		{
			// Field indices 0 and 1 here must stay in step with the switch cases in the accessors
			// below; changing one without the other would read or write the wrong property.
			TypeRepository.Register(typeof(UnlockConditionDungeon), new MergedChildTypeInfo(
				typeof(UnlockConditionDungeon),
				new[]
				{
					new RecordFieldInfo(typeof(int), "dungeon_master_id", 0, true),
					new RecordFieldInfo(typeof(int), "count", 1, true),
				},
				-637929691,
				() => new UnlockConditionDungeon(),
				1,
				null));
		}

		/// <summary>
		/// Returns the property boxed; for example, new UnlockConditionDungeon(5, 3) gives 3 for
		/// index 1 and null for index 2, not an exception.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return DungeonMasterId;
				case 1: return Count;
			}
			return null;
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)DungeonMasterId;
				case 1: return (Number)Count;
			}
			return default(Number);
		}

		/// <summary>
		/// (int)value unboxes, so value must be a boxed int: a boxed long throws
		/// InvalidCastException and null throws NullReferenceException. Unknown indices are ignored
		/// silently.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: DungeonMasterId = (int)value; break;
				case 1: Count = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: DungeonMasterId = (int)value; break;
				case 1: Count = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		/// <summary>
		/// Dungeon
		/// </summary>
		public DungeonMaster DungeonMaster { get { return this.MasterRepository.GetDungeon(this.DungeonMasterId); } }
	}

	/// <summary>
	/// 探索によるアンロック条件
	/// </summary>
	public partial class UnlockConditionExpedition : UnlockCondition, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override UnlockConditionType Discriminator { get { return UnlockConditionType.Expedition; } }

		public int ExpeditionMasterId { get; set; }

		public int Count { get; set; }

		public UnlockConditionExpedition(int expeditionMasterId = 0, int count = 0)
		{
			ExpeditionMasterId = expeditionMasterId;
			Count = count;
		}

		static UnlockConditionExpedition()
		{
			// Same layout as the dungeon kind: expedition_master_id at index 0 and count at index
			// 1, matching the accessor switches below.
			TypeRepository.Register(typeof(UnlockConditionExpedition), new MergedChildTypeInfo(
				typeof(UnlockConditionExpedition),
				new[]
				{
					new RecordFieldInfo(typeof(int), "expedition_master_id", 0, true),
					new RecordFieldInfo(typeof(int), "count", 1, true),
				},
				-1672218003,
				() => new UnlockConditionExpedition(),
				2,
				null));
		}

		/// <summary>
		/// Index 0 is ExpeditionMasterId and index 1 is Count; any other index returns null.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return ExpeditionMasterId;
				case 1: return Count;
			}
			return null;
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)ExpeditionMasterId;
				case 1: return (Number)Count;
			}
			return default(Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: ExpeditionMasterId = (int)value; break;
				case 1: Count = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: ExpeditionMasterId = (int)value; break;
				case 1: Count = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}

	/// <summary>
	/// 購入によるアンロック条件
	/// </summary>
	public class UnlockConditionPaid : UnlockCondition, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override UnlockConditionType Discriminator { get { return UnlockConditionType.Paid; } }

		public int ProductMasterId { get; set; }

		public UnlockConditionPaid(int productMasterId = 0)
		{
			ProductMasterId = productMasterId;
		}

		static UnlockConditionPaid()
		{
			// Only one field is registered, so index 0 is the sole valid position in the accessors
			// below.
			TypeRepository.Register(typeof(UnlockConditionPaid), new MergedChildTypeInfo(
				typeof(UnlockConditionPaid),
				new[]
				{
					new RecordFieldInfo(typeof(int), "product_master_id", 0, true),
				},
				638570783,
				() => new UnlockConditionPaid(),
				3,
				null));
		}

		/// <summary>
		/// With a single field, an if stands in for the switch; every index except 0 returns null.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			if (index == 0) return ProductMasterId;
			return null;
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			if (index == 0) return (Number)ProductMasterId;
			return default(Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			// Writes to any index other than 0 return without effect.
			if (index != 0) return;
			ProductMasterId = (int)value;
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			if (index != 0) return;
			ProductMasterId = (int)value;
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		/// <summary>
		/// Product
		/// </summary>
		public ProductMaster ProductMaster { get { return this.MasterRepository.GetProduct(this.ProductMasterId); } }
	}
}

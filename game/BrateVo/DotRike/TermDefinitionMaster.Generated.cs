/*
 * Holds a three-string record (key, display term, memo) that serializes by index through the
 * registered field table and identifies itself by its key.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	public partial class TermDefinitionMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
	{
		public string Key { get; set; }
		public string DisplayTerm { get; set; }
		public string Memo { get; set; }

		public TermDefinitionMaster(string key = null, string displayTerm = null, string memo = null)
		{
			Key = key;
			DisplayTerm = displayTerm;
			Memo = memo;
		}

		static TermDefinitionMaster()
		{
			TypeRepository.Register(typeof(TermDefinitionMaster), new ComplexTypeInfo(typeof(TermDefinitionMaster), new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(string), "key", 0, false),
				new RecordFieldInfo(typeof(string), "display_term", 1, false),
				new RecordFieldInfo(typeof(string), "memo", 2, false),
			}, 1127403683, () => new TermDefinitionMaster(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Key;
				case 1: return DisplayTerm;
				case 2: return Memo;
				default: return null;
			}
		}

		/// <summary>
		/// None of the three fields is numeric, so this always returns default(Number), and
		/// SetNumber below does nothing.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			return default(Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Key = (string)value; break;
				case 1: DisplayTerm = (string)value; break;
				case 2: Memo = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
		}

		/// <summary>
		/// The identity is derived from Key on each read, so changing Key changes the reported
		/// identity.
		/// </summary>
		Identity IIdentifiable.Id => Key.ToIdentity();
	}
}

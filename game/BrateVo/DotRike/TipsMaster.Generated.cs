/*
 * Holds a tip definition (int id, title, optional image id, description, memo) that serializes by
 * index and identifies itself by its int id. Only the id and the nullable image id take part in
 * the numeric view, matching the two entries marked true in the field table.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	public partial class TipsMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public int? ImageId { get; set; }
		public string Description { get; set; }
		public string Memo { get; set; }

		public TipsMaster(int id = 0, string title = null, int? imageId = default, string description = null, string memo = null)
		{
			Id = id;
			Title = title;
			ImageId = imageId;
			Description = description;
			Memo = memo;
		}

		static TipsMaster()
		{
			TypeRepository.Register(typeof(TipsMaster), new ComplexTypeInfo(typeof(TipsMaster), new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(int), "id", 0, true),
				new RecordFieldInfo(typeof(string), "title", 1, false),
				new RecordFieldInfo(typeof(int?), "image_id", 2, true),
				new RecordFieldInfo(typeof(string), "description", 3, false),
				new RecordFieldInfo(typeof(string), "memo", 4, false),
			}, -1711926804, () => new TipsMaster(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Title;
				case 2: return ImageId;
				case 3: return Description;
				case 4: return Memo;
				default: return null;
			}
		}

		/// <summary>
		/// Indices 1, 3 and 4 hold strings and fall through to default(Number), as does any index
		/// past 4.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 2: return (Number)ImageId;
			}
			return default(Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Title = (string)value; break;
				// The nullable cast lets Set(2, null) clear the image id, and a boxed int also
				// unboxes to int?.
				case 2: ImageId = (int?)value; break;
				case 3: Description = (string)value; break;
				case 4: Memo = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 2: ImageId = (int?)value; break;
			}
		}

		/// <summary>
		/// Identity comes from the int Id, so records that share an Id report the same identity.
		/// </summary>
		Identity IIdentifiable.Id => Id.ToIdentity();
	}
}

/*
 * Describes a gallery achievement entry that is tied to an item and records whether that item was
 * acquired. The static constructor registers three fields with TypeRepository, along with a
 * parameterless factory, so records can be created empty and then filled by index. Get, Set,
 * GetNumber and SetNumber all use the same index order: 0 is the gallery id, 1 is the item id and
 * 2 is the acquired flag. That order must stay in step with the registration.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;


namespace BrateVo.DotRike
{
	public class GalleryAchievementItem : GalleryAchievement, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GalleryAchievementType Discriminator => GalleryAchievementType.Item;
		public Int32 ItemMasterId { get; set; }
		public Boolean IsAcquired { get; set; }

		/// <summary>
		/// Every parameter has a default so the registration factory can call the constructor with
		/// no arguments. The base is given 0, and GalleryMasterId is assigned here afterwards.
		/// </summary>
		public GalleryAchievementItem(
			Int32 galleryMasterId = 0,
			Int32 itemMasterId = 0,
			Boolean isAcquired = false
		) : base(0)
		{
			this.GalleryMasterId = galleryMasterId;
			this.ItemMasterId = itemMasterId;
			this.IsAcquired = isAcquired;
		}

		static GalleryAchievementItem()
		{
			TypeRepository.Register(typeof(GalleryAchievementItem), new MergedChildTypeInfo(typeof(GalleryAchievementItem), new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(Int32), "gallery_master_id", 0, true),
				new RecordFieldInfo(typeof(Int32), "item_master_id", 1, true),
				new RecordFieldInfo(typeof(Boolean), "is_acquired", 2, true),
			}, -1670851147, () => new GalleryAchievementItem(), 1));
		}

		/// <summary>
		/// An index outside 0 to 2 returns null instead of throwing.
		/// </summary>
		object IRecordAccessor.Get(Int32 index)
		{
			switch(index)
			{
				case 0: return GalleryMasterId;
				case 1: return ItemMasterId;
				case 2: return IsAcquired;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch(index)
			{
				case 0: return GalleryMasterId;
				case 1: return ItemMasterId;
				case 2: return IsAcquired;
				default: return default(Number);
			}
		}

		/// <summary>
		/// An unknown index is ignored. The value must be the exact boxed type, because unboxing,
		/// say, a boxed Int64 into Int32 throws InvalidCastException.
		/// </summary>
		void IRecordAccessor.Set(Int32 index, object value)
		{
			switch(index)
			{
				case 0: GalleryMasterId = (Int32)value; break;
				case 1: ItemMasterId = (Int32)value; break;
				case 2: IsAcquired = (Boolean)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch(index)
			{
				case 0: GalleryMasterId = (Int32)value; break;
				case 1: ItemMasterId = (Int32)value; break;
				case 2: IsAcquired = (Boolean)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		/// <summary>
		/// Looks up the item by ItemMasterId on every read, so a later change to the id is
		/// reflected at once.
		/// </summary>
		public ItemMaster ItemMaster { get => MasterRepository.GetItem(ItemMasterId); }
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	/// <summary>
	/// ギャラリーの達成状況の基底 (敵、アイテム)。
	/// </summary>
	public abstract class GalleryAchievement : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public virtual GalleryAchievementType Discriminator => GalleryAchievementType.Enemy;
		/// <summary>Views this entry as its derived type; another type throws InvalidCastException.</summary>
		public T As<T>() where T : GalleryAchievement => (T)this;
		public int GalleryMasterId { get; set; }

		protected GalleryAchievement(int galleryMasterId = 0)
		{
			GalleryMasterId = galleryMasterId;
		}

		static GalleryAchievement()
		{
			TypeRepository.Register(typeof(GalleryAchievement), new MergedBaseTypeInfo(typeof(GalleryAchievement), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "gallery_master_id", 0, true) }, 1091455336, new[] { typeof(GalleryAchievementEnemy), typeof(GalleryAchievementItem) }, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return GalleryMasterId;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)GalleryMasterId;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: GalleryMasterId = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: GalleryMasterId = (int)value; break;
			}
		}

		Identity IIdentifiable.Id => GalleryMasterId.ToIdentity();

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		public GalleryMaster GalleryMaster => MasterRepository.GetGallery(GalleryMasterId);
	}
}

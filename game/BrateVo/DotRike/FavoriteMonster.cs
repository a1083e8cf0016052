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
	/// お気に入りのモンスター
	/// </summary>
	public class FavoriteMonster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public int GalleryMasterId { get; set; }

		public FavoriteMonster(int galleryMasterId = 0)
		{
			GalleryMasterId = galleryMasterId;
		}

		static FavoriteMonster()
		{
			TypeRepository.Register(typeof(FavoriteMonster), new ComplexTypeInfo(typeof(FavoriteMonster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "gallery_master_id", 0, true) }, -1499444593, () => new FavoriteMonster(), null));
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
	}
}

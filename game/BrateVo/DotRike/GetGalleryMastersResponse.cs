/*
 * Carries the GalleryMaster array for a gallery masters query, readable and writable by field
 * index. The static constructor registers the one field "masters" at index 0 and an empty-instance
 * factory. Get and Set cover only that index, and the number accessors are empty. SetRepository
 * saves a MasterRepository and passes it to the array when one exists.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	/// <summary>Gets all gallery masters.
	/// The response of [grpc_GetGalleryMasters].</summary>
	public class GetGalleryMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		#region Constructors
		static GetGalleryMastersResponse()
		{
			// The static constructor runs once before first use, so registration waits until the
			// class is touched.
			TypeRepository.Register(typeof(GetGalleryMastersResponse), new ComplexTypeInfo(typeof(GetGalleryMastersResponse), new[] {
				new RecordFieldInfo(typeof(GalleryMaster[]), "masters", 0),
			}, 724888139, () => new GetGalleryMastersResponse(), null));
		}
		/// <summary>Gets all gallery masters.
		/// The response of [grpc_GetGalleryMasters].</summary>
		public GetGalleryMastersResponse(GalleryMaster[] masters = null)
		{
			Masters = masters;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Null until SetRepository is called.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>[grpc_GetGalleryMasters::masters]</summary>
		public GalleryMaster[] Masters { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Masters;
			}
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
			}
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// Wrong-typed values throw InvalidCastException. Other indexes are ignored.
				case 0: Masters = (GalleryMaster[])value; return;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
		private MasterRepository MasterRepository => _masters;
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// Only an array already assigned receives the repository. A later replacement needs
			// another call.
			if (Masters != null) Masters.SetRepository(repository);
		}
		#endregion
	}
}

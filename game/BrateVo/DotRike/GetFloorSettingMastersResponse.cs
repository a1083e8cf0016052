/*
 * Carries the FloorSettingMaster array for a floor setting masters query and exposes it by field
 * index. The static constructor registers the single field "masters" at index 0 and a factory that
 * creates an empty response. Get and Set touch only that field, and the number accessors have
 * nothing to serve. SetRepository records a MasterRepository and hands it to the array if one is
 * set.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	/// <summary>Gets all floor setting masters.
	/// The response of [grpc_GetFloorSettingMasters].</summary>
	public class GetFloorSettingMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		#region Constructors
		static GetFloorSettingMastersResponse()
		{
			// Because static constructors run once before first use, this type info is present
			// only after the class is first accessed.
			TypeRepository.Register(typeof(GetFloorSettingMastersResponse), new ComplexTypeInfo(typeof(GetFloorSettingMastersResponse), new[] {
				new RecordFieldInfo(typeof(FloorSettingMaster[]), "masters", 0),
			}, -688202621, () => new GetFloorSettingMastersResponse(), null));
		}
		/// <summary>Gets all floor setting masters.
		/// The response of [grpc_GetFloorSettingMasters].</summary>
		public GetFloorSettingMastersResponse(FloorSettingMaster[] masters = null)
		{
			Masters = masters;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Null until SetRepository runs.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>[grpc_GetFloorSettingMasters::masters]</summary>
		public FloorSettingMaster[] Masters { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Masters;
			}
			// An index outside the single field returns null.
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
				case 0: Masters = (FloorSettingMaster[])value; return;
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
			// The null check skips an unset array. An array assigned afterwards needs another
			// SetRepository call to receive the repository.
			if (Masters != null) Masters.SetRepository(repository);
		}
		#endregion
	}
}

/*
 * Carries the FloorItemMaster array returned for a floor item masters query and exposes it by
 * field index through IRecordAccessor. The static constructor registers one field, "masters" at
 * index 0, with a factory that builds an empty response. Get and Set map index 0 to Masters, and
 * the number accessors have no numeric field to serve. SetRepository stores a MasterRepository and
 * passes it on to the array.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	/// <summary>Gets all floor item masters.
	/// The response of [grpc_GetFloorItemMasters].</summary>
	public class GetFloorItemMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		#region Constructors
		/// <summary>
		/// Runs once, before the type is first used, so the registration exists only after this
		/// class has been touched.
		/// </summary>
		static GetFloorItemMastersResponse()
		{
			TypeRepository.Register(typeof(GetFloorItemMastersResponse), new ComplexTypeInfo(typeof(GetFloorItemMastersResponse), new[] {
				new RecordFieldInfo(typeof(FloorItemMaster[]), "masters", 0),
			}, 1432611211, () => new GetFloorItemMastersResponse(), null));
		}
		/// <summary>Gets all floor item masters.
		/// The response of [grpc_GetFloorItemMasters].</summary>
		public GetFloorItemMastersResponse(FloorItemMaster[] masters = null)
		{
			Masters = masters;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Stays null until SetRepository is called.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>[grpc_GetFloorItemMasters::masters]</summary>
		public FloorItemMaster[] Masters { get; set; }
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
			// No field is numeric, so every index gives default(Number).
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Masters = (FloorItemMaster[])value; return;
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
			// The null check skips an unset array. An array assigned after this call does not get
			// the repository unless SetRepository runs again.
			if (Masters != null) Masters.SetRepository(repository);
		}
		#endregion
	}
}

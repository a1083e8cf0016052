/*
 * Holds the FloorTrapMaster array for a floor trap masters query, accessed by field index. The
 * static constructor registers "masters" at index 0 with a factory for an empty response. Get and
 * Set map only index 0, and the number accessors are empty. SetRepository stores the
 * MasterRepository and forwards it to the array when present, so the array should be assigned
 * before that call.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	/// <summary>Gets all floor trap masters.
	/// The response of [grpc_GetFloorTrapMasters].</summary>
	public class GetFloorTrapMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		#region Constructors
		static GetFloorTrapMastersResponse()
		{
			// Executes once, before first use of the type.
			TypeRepository.Register(typeof(GetFloorTrapMastersResponse), new ComplexTypeInfo(typeof(GetFloorTrapMastersResponse), new[] {
				new RecordFieldInfo(typeof(FloorTrapMaster[]), "masters", 0),
			}, -1801034293, () => new GetFloorTrapMastersResponse(), null));
		}
		/// <summary>Gets all floor trap masters.
		/// The response of [grpc_GetFloorTrapMasters].</summary>
		public GetFloorTrapMastersResponse(FloorTrapMaster[] masters = null)
		{
			Masters = masters;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Null until a repository is supplied.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>[grpc_GetFloorTrapMasters::masters]</summary>
		public FloorTrapMaster[] Masters { get; set; }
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
			// No numeric field exists, so default(Number) is returned for every index.
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Masters = (FloorTrapMaster[])value; return;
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
			// An array set later than this call misses the repository unless SetRepository is
			// repeated.
			if (Masters != null) Masters.SetRepository(repository);
		}
		#endregion
	}
}

/*
 * Holds the FloorMaster array answering a floor masters query, readable and writable by field
 * index. Registration in the static constructor declares "masters" at index 0 and an
 * empty-instance factory. Index 0 is the only field Get and Set handle, and the number accessors
 * are empty. SetRepository keeps a MasterRepository in _masters and forwards it to the array when
 * one is present.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	/// <summary>Gets floor masters by option.
	/// The response of [grpc_GetFloorMasters].</summary>
	public class GetFloorMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		#region Constructors
		static GetFloorMastersResponse()
		{
			// The static constructor runs once before the type's first use, so this registration
			// depends on the class being touched first.
			TypeRepository.Register(typeof(GetFloorMastersResponse), new ComplexTypeInfo(typeof(GetFloorMastersResponse), new[] {
				new RecordFieldInfo(typeof(FloorMaster[]), "masters", 0),
			}, -1453545845, () => new GetFloorMastersResponse(), null));
		}
		/// <summary>Gets floor masters by option.
		/// The response of [grpc_GetFloorMasters].</summary>
		public GetFloorMastersResponse(FloorMaster[] masters = null)
		{
			Masters = masters;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Null until SetRepository supplies a repository.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>[grpc_GetFloorMasters::masters]</summary>
		public FloorMaster[] Masters { get; set; }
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
				// Casting a value of another type throws InvalidCastException. Indexes other than
				// 0 are ignored without error.
				case 0: Masters = (FloorMaster[])value; return;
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
			// Forwarding happens only to the array present now. If Masters is replaced later,
			// SetRepository must be called again.
			if (Masters != null) Masters.SetRepository(repository);
		}
		#endregion
	}
}

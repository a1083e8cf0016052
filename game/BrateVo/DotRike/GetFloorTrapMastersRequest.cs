/*
 * Wraps a GetMastersOption for a floor trap masters query and exposes it by field index. The
 * static constructor registers the field "option" at index 0 and a factory for an empty request.
 * Get and Set map index 0 to Option, and the number accessors have no numeric field to act on.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>Gets all floor trap masters.
	/// The request of [grpc_GetFloorTrapMasters].</summary>
	public class GetFloorTrapMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		#region Constructors
		/// <summary>
		/// Runs once before the type is first used.
		/// </summary>
		static GetFloorTrapMastersRequest()
		{
			TypeRepository.Register(typeof(GetFloorTrapMastersRequest), new ComplexTypeInfo(typeof(GetFloorTrapMastersRequest), new[] {
				new RecordFieldInfo(typeof(GetMastersOption), "option", 0),
			}, -1938884092, () => new GetFloorTrapMastersRequest(), null));
		}
		/// <summary>Gets all floor trap masters.
		/// The request of [grpc_GetFloorTrapMasters].</summary>
		public GetFloorTrapMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}
		#endregion

		#region Properties
		/// <summary>[grpc_GetFloorTrapMasters::option]</summary>
		public GetMastersOption Option { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Option;
			}
			// For any index but 0 the result is null.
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
				// A value of the wrong type throws InvalidCastException, and null clears Option.
				case 0: Option = (GetMastersOption)value; return;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
		#endregion
	}
}

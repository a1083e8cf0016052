/*
 * Wraps a GetMastersOption for a floor masters query and exposes it by field index. The static
 * constructor registers one field, "option" at index 0, and a factory for an empty request. Get
 * and Set map only index 0 to Option, and the number accessors have no numeric field to act on.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>Gets floor masters by option.
	/// The request of [grpc_GetFloorMasters].</summary>
	public class GetFloorMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		#region Constructors
		/// <summary>
		/// Runs once, before first use of the type, which is when the type info becomes available.
		/// </summary>
		static GetFloorMastersRequest()
		{
			TypeRepository.Register(typeof(GetFloorMastersRequest), new ComplexTypeInfo(typeof(GetFloorMastersRequest), new[] {
				new RecordFieldInfo(typeof(GetMastersOption), "option", 0),
			}, 1160231385, () => new GetFloorMastersRequest(), null));
		}
		/// <summary>Gets floor masters by option.
		/// The request of [grpc_GetFloorMasters].</summary>
		public GetFloorMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}
		#endregion

		#region Properties
		/// <summary>[grpc_GetFloorMasters::option]</summary>
		public GetMastersOption Option { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Option;
			}
			// Any index other than 0 falls through to null.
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
				// A value that is not a GetMastersOption throws InvalidCastException here, and
				// null clears Option.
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

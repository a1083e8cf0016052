/*
 * Wraps the GetMastersOption sent with a floor setting masters query and exposes it by field
 * index. The static constructor registers one field, "option" at index 0, together with a factory
 * for an empty request. Get and Set handle only index 0, and the number accessors do nothing
 * because no field is numeric.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>Gets all floor setting masters.
	/// The request of [grpc_GetFloorSettingMasters].</summary>
	public class GetFloorSettingMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		#region Constructors
		/// <summary>
		/// Executes once, before the first use of the type.
		/// </summary>
		static GetFloorSettingMastersRequest()
		{
			TypeRepository.Register(typeof(GetFloorSettingMastersRequest), new ComplexTypeInfo(typeof(GetFloorSettingMastersRequest), new[] {
				new RecordFieldInfo(typeof(GetMastersOption), "option", 0),
			}, 939144299, () => new GetFloorSettingMastersRequest(), null));
		}
		/// <summary>Gets all floor setting masters.
		/// The request of [grpc_GetFloorSettingMasters].</summary>
		public GetFloorSettingMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}
		#endregion

		#region Properties
		/// <summary>[grpc_GetFloorSettingMasters::option]</summary>
		public GetMastersOption Option { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Option;
			}
			return null;
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
			}
			// With no numeric field, each index returns default(Number).
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// Non-GetMastersOption values fail the cast with InvalidCastException, and other
				// indexes are skipped.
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

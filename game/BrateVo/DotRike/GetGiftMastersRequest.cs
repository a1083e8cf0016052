/*
 * Wraps the GetMastersOption for a gift masters query and exposes it by field index. The static
 * constructor registers the field "option" at index 0 and a factory for an empty request. Get and
 * Set handle only index 0, and the number accessors do nothing because no field is numeric.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>Gets all gift masters.
	/// The request of [grpc_GetGiftMasters].</summary>
	public class GetGiftMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		#region Constructors
		/// <summary>
		/// Runs once, before the type is first used.
		/// </summary>
		static GetGiftMastersRequest()
		{
			TypeRepository.Register(typeof(GetGiftMastersRequest), new ComplexTypeInfo(typeof(GetGiftMastersRequest), new[] {
				new RecordFieldInfo(typeof(GetMastersOption), "option", 0),
			}, 1174660425, () => new GetGiftMastersRequest(), null));
		}
		/// <summary>Gets all gift masters.
		/// The request of [grpc_GetGiftMasters].</summary>
		public GetGiftMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}
		#endregion

		#region Properties
		/// <summary>[grpc_GetGiftMasters::option]</summary>
		public GetMastersOption Option { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Option;
			}
			// Any index besides 0 yields null.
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
				// A value that is not a GetMastersOption throws InvalidCastException, and null
				// clears Option.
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

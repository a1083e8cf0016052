/*
 * Wraps a GetMastersOption for a help masters query and exposes it by field index. The static
 * constructor registers "option" at index 0 and a factory for an empty request. Get and Set map
 * only index 0 to Option, and the number accessors have no numeric field to act on.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>Gets all help masters.
	/// The request of [grpc_GetHelpMasters].</summary>
	public class GetHelpMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		#region Constructors
		/// <summary>
		/// Runs once, before the type is first used.
		/// </summary>
		static GetHelpMastersRequest()
		{
			TypeRepository.Register(typeof(GetHelpMastersRequest), new ComplexTypeInfo(typeof(GetHelpMastersRequest), new[] {
				new RecordFieldInfo(typeof(GetMastersOption), "option", 0),
			}, 932760898, () => new GetHelpMastersRequest(), null));
		}
		/// <summary>Gets all help masters.
		/// The request of [grpc_GetHelpMasters].</summary>
		public GetHelpMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}
		#endregion

		#region Properties
		/// <summary>[grpc_GetHelpMasters::option]</summary>
		public GetMastersOption Option { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Option;
			}
			// For any index other than 0 the result is null.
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
				// A wrong-typed value throws InvalidCastException. Other indexes are ignored.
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

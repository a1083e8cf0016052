/*
 * Wraps a GetMastersOption for a game setting masters query and exposes it by field index. The
 * static constructor registers "option" at index 0 with a factory for an empty request. Get and
 * Set map index 0 to Option, and the number accessors have no numeric field to handle.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>Gets all game setting masters.
	/// The request of [grpc_GetGameSettingMasters].</summary>
	public class GetGameSettingMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		#region Constructors
		/// <summary>
		/// Executes once, before the type is first used.
		/// </summary>
		static GetGameSettingMastersRequest()
		{
			TypeRepository.Register(typeof(GetGameSettingMastersRequest), new ComplexTypeInfo(typeof(GetGameSettingMastersRequest), new[] {
				new RecordFieldInfo(typeof(GetMastersOption), "option", 0),
			}, -403911847, () => new GetGameSettingMastersRequest(), null));
		}
		/// <summary>Gets all game setting masters.
		/// The request of [grpc_GetGameSettingMasters].</summary>
		public GetGameSettingMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}
		#endregion

		#region Properties
		/// <summary>[grpc_GetGameSettingMasters::option]</summary>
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
			// With no numeric field, every index gives default(Number).
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// The cast throws InvalidCastException for a value of another type, and indexes
				// other than 0 do nothing.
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

/*
 * Wraps the GetMastersOption for a gallery masters query and exposes it by field index. The static
 * constructor registers "option" at index 0 and a factory for an empty request. Only index 0 is
 * handled by Get and Set, and the number accessors do nothing since no field is numeric.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>Gets all gallery masters.
	/// The request of [grpc_GetGalleryMasters].</summary>
	public class GetGalleryMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		#region Constructors
		/// <summary>
		/// Runs once, before the class is first used.
		/// </summary>
		static GetGalleryMastersRequest()
		{
			TypeRepository.Register(typeof(GetGalleryMastersRequest), new ComplexTypeInfo(typeof(GetGalleryMastersRequest), new[] {
				new RecordFieldInfo(typeof(GetMastersOption), "option", 0),
			}, -598136703, () => new GetGalleryMastersRequest(), null));
		}
		/// <summary>Gets all gallery masters.
		/// The request of [grpc_GetGalleryMasters].</summary>
		public GetGalleryMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}
		#endregion

		#region Properties
		/// <summary>[grpc_GetGalleryMasters::option]</summary>
		public GetMastersOption Option { get; set; }
		#endregion

		#region Methods
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Option;
			}
			// Unknown indexes yield null.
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
				// A non-GetMastersOption value throws InvalidCastException, and null clears
				// Option.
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

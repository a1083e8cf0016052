/*
 * Carries the GiftMaster array for a gift masters query, accessed by field index. The static
 * constructor registers "masters" at index 0 and a factory for an empty response. Get and Set
 * cover only that field, and the number accessors have nothing to do. SetRepository stores a
 * MasterRepository and passes it to the array when present.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
	/// <summary>Gets all gift masters.
	/// The response of [grpc_GetGiftMasters].</summary>
	public class GetGiftMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		#region Constructors
		static GetGiftMastersResponse()
		{
			// Executes once, before first use of the class.
			TypeRepository.Register(typeof(GetGiftMastersResponse), new ComplexTypeInfo(typeof(GetGiftMastersResponse), new[] {
				new RecordFieldInfo(typeof(GiftMaster[]), "masters", 0),
			}, -922376949, () => new GetGiftMastersResponse(), null));
		}
		/// <summary>Gets all gift masters.
		/// The response of [grpc_GetGiftMasters].</summary>
		public GetGiftMastersResponse(GiftMaster[] masters = null)
		{
			Masters = masters;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Null until SetRepository runs.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>[grpc_GetGiftMasters::masters]</summary>
		public GiftMaster[] Masters { get; set; }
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
			// No numeric field, so default(Number) comes back for every index.
			return default(Number);
		}
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Masters = (GiftMaster[])value; return;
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
			// The array must be set before this call to receive the repository. A later array is
			// not updated.
			if (Masters != null) Masters.SetRepository(repository);
		}
		#endregion
	}
}

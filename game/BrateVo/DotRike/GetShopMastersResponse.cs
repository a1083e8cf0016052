/*
 * Carries an array of ShopMaster records at index 0 and passes a MasterRepository down to them.
 * The static constructor registers the array field with TypeRepository, and Get/Set expose it by
 * index. SetRepository keeps the repository and hands it on to the elements of whatever array is
 * set at that moment.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetShopMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public ShopMaster[] Masters { get; set; }

		public GetShopMastersResponse(
			ShopMaster[] masters = null
		) : base()
		{
			Masters = masters;
		}

		static GetShopMastersResponse()
		{
			TypeRepository.Register(typeof(GetShopMastersResponse),
				new ComplexTypeInfo(typeof(GetShopMastersResponse),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(ShopMaster[]), "masters", 0, false),
					},
					-1796808149, () => new GetShopMastersResponse()));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => Masters,
			_ => null,
		};
		Number IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			_ => default,
		};
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Masters = (ShopMaster[])value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
	
		protected MasterRepository _masters;
		private MasterRepository MasterRepository => _masters;
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// A null array is skipped. An array assigned after this call does not get the
			// repository unless SetRepository runs again.
			Masters?.SetRepository<ShopMaster, MasterRepository>(repository);
		}
	
	}
}

/*
 * Wraps a single GetMastersOption as a record at index 0. The static constructor registers that
 * field with TypeRepository along with a factory, so a reader can create an empty instance and
 * fill Option through Set.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetShopMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		public GetMastersOption Option { get; set; }

		public GetShopMastersRequest(
			GetMastersOption option = null
		)
		{
			Option = option;
		}

		static GetShopMastersRequest()
		{
			TypeRepository.Register(typeof(GetShopMastersRequest),
				new ComplexTypeInfo(typeof(GetShopMastersRequest),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
					},
					1983882693, () => new GetShopMastersRequest()));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => Option,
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
				// A value of any other type throws InvalidCastException, while null is accepted
				// and clears Option.
				case 0: Option = (GetMastersOption)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
	
		
	}
}

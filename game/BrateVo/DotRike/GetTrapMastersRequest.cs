/*
 * Wraps one GetMastersOption as the only record field, index 0. The static constructor registers
 * it with TypeRepository along with a factory for an empty instance, and Get/Set move Option in
 * and out by that index.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetTrapMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		public GetMastersOption Option { get; set; }

		public GetTrapMastersRequest(
			GetMastersOption option = null
		)
		{
			Option = option;
		}

		static GetTrapMastersRequest()
		{
			TypeRepository.Register(typeof(GetTrapMastersRequest),
				new ComplexTypeInfo(typeof(GetTrapMastersRequest),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
					},
					-1311376290, () => new GetTrapMastersRequest()));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => Option,
			_ => null,
		};
		/// <summary>
		/// Option is not numeric, so no index has a numeric form and every call returns default.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			_ => default,
		};
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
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

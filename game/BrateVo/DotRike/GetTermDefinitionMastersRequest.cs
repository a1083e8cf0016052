/*
 * Wraps a single GetMastersOption as a record field at index 0. The static constructor registers
 * it with TypeRepository together with a factory for an empty instance, and Get/Set read or
 * replace Option only when the index is 0.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetTermDefinitionMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		public GetMastersOption Option { get; set; }

		public GetTermDefinitionMastersRequest(
			GetMastersOption option = null
		)
		{
			Option = option;
		}

		static GetTermDefinitionMastersRequest()
		{
			TypeRepository.Register(typeof(GetTermDefinitionMastersRequest),
				new ComplexTypeInfo(typeof(GetTermDefinitionMastersRequest),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
					},
					-773292054, () => new GetTermDefinitionMastersRequest()));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => Option,
			_ => null,
		};
		/// <summary>
		/// Option has no numeric form, so GetNumber returns default for every index and SetNumber
		/// ignores its input.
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

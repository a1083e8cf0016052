/*
 * Wraps one GetMastersOption at index 0 as a record. The static constructor registers the field
 * and a factory with TypeRepository, so a reader can build an empty instance and then fill Option
 * through Set with index 0.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetTipsMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		public GetMastersOption Option { get; set; }

		public GetTipsMastersRequest(
			GetMastersOption option = null
		)
		{
			Option = option;
		}

		static GetTipsMastersRequest()
		{
			TypeRepository.Register(typeof(GetTipsMastersRequest),
				new ComplexTypeInfo(typeof(GetTipsMastersRequest),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
					},
					1907119675, () => new GetTipsMastersRequest()));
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
		/// <summary>
		/// Other indexes are ignored without error, and a value that is not a GetMastersOption
		/// throws InvalidCastException.
		/// </summary>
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

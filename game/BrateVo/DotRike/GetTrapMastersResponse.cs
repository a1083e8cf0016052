/*
 * Carries an array of TrapMaster records as record field 0. The static constructor registers that
 * field with TypeRepository, plus a factory that builds an instance with a null array, which Set
 * then fills through index 0.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetTrapMastersResponse : IRecordAccessor, IRecordNumberAccessor
	{
		public TrapMaster[] Masters { get; set; }

		public GetTrapMastersResponse(
			TrapMaster[] masters = null
		) : base()
		{
			Masters = masters;
		}

		static GetTrapMastersResponse()
		{
			TypeRepository.Register(typeof(GetTrapMastersResponse),
				new ComplexTypeInfo(typeof(GetTrapMastersResponse),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(TrapMaster[]), "masters", 0, false),
					},
					-1819145537, () => new GetTrapMastersResponse()));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => Masters,
			_ => null,
		};
		/// <summary>
		/// The array has no numeric form, so GetNumber gives default for every index and SetNumber
		/// changes nothing.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			_ => default,
		};
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Masters = (TrapMaster[])value; break;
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

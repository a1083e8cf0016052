/*
 * Carries an array of TipsMaster records at index 0 as a record read and written by index. The
 * static constructor registers the array field and a factory with TypeRepository. The type holds
 * no repository, so the elements get none from it.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetTipsMastersResponse : IRecordAccessor, IRecordNumberAccessor
	{
		public TipsMaster[] Masters { get; set; }

		public GetTipsMastersResponse(
			TipsMaster[] masters = null
		) : base()
		{
			Masters = masters;
		}

		static GetTipsMastersResponse()
		{
			TypeRepository.Register(typeof(GetTipsMastersResponse),
				new ComplexTypeInfo(typeof(GetTipsMastersResponse),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(TipsMaster[]), "masters", 0, false),
					},
					1228634275, () => new GetTipsMastersResponse()));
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
				// A null value clears the array, and a value of another array type throws
				// InvalidCastException.
				case 0: Masters = (TipsMaster[])value; break;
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

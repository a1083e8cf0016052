/*
 * Carries an array of TermDefinitionMaster records at index 0, registered with TypeRepository in
 * the static constructor. Unlike the shop response, the type does not implement IDependent, so
 * nothing here passes a repository to the array elements.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetTermDefinitionMastersResponse : IRecordAccessor, IRecordNumberAccessor
	{
		public TermDefinitionMaster[] Masters { get; set; }

		public GetTermDefinitionMastersResponse(
			TermDefinitionMaster[] masters = null
		) : base()
		{
			Masters = masters;
		}

		static GetTermDefinitionMastersResponse()
		{
			TypeRepository.Register(typeof(GetTermDefinitionMastersResponse),
				new ComplexTypeInfo(typeof(GetTermDefinitionMastersResponse),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(TermDefinitionMaster[]), "masters", 0, false),
					},
					1781009839, () => new GetTermDefinitionMastersResponse()));
		}
		/// <summary>
		/// Get returns the array reference itself, so a caller that changes its elements changes
		/// this record. An unknown index gives null.
		/// </summary>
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
				case 0: Masters = (TermDefinitionMaster[])value; break;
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

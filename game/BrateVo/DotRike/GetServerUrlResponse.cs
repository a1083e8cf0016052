/*
 * Holds a single server URL string as a record that is read and written by index. The static
 * constructor registers it with TypeRepository under index 0, with a factory for an empty
 * instance, and Get/Set map index 0 to ServerUrl.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetServerUrlResponse : IRecordAccessor, IRecordNumberAccessor
	{
		public string ServerUrl { get; set; }

		public GetServerUrlResponse(
			string serverUrl = null
		)
		{
			ServerUrl = serverUrl;
		}

		static GetServerUrlResponse()
		{
			TypeRepository.Register(typeof(GetServerUrlResponse),
				new ComplexTypeInfo(typeof(GetServerUrlResponse),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(string), "server_url", 0, false),
					},
					-1629467652, () => new GetServerUrlResponse(), null));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => ServerUrl,
			_ => null,
		};
		/// <summary>
		/// No field is numeric, so every index returns default here and SetNumber ignores all
		/// input.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			_ => default,
		};
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: ServerUrl = (string)value; break;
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

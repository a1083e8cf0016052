/*
 * Holds the client version and platform as a record whose fields are read and written by index.
 * The static constructor registers both fields with TypeRepository under indexes 0 and 1, along
 * with a factory for an empty instance, and the accessor methods map those same indexes onto the
 * properties.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public class GetServerUrlRequest : IRecordAccessor, IRecordNumberAccessor
	{
		public string ClientVersion { get; set; }
		public ClientPlatformType ClientPlatform { get; set; }

		public GetServerUrlRequest(
			string clientVersion = null,
			ClientPlatformType clientPlatform = default
		)
		{
			ClientVersion = clientVersion;
			ClientPlatform = clientPlatform;
		}

		static GetServerUrlRequest()
		{
			TypeRepository.Register(typeof(GetServerUrlRequest),
				new ComplexTypeInfo(typeof(GetServerUrlRequest),
					new RecordFieldInfo[]
					{
						new RecordFieldInfo(typeof(string), "client_version", 0, false),
						new RecordFieldInfo(typeof(ClientPlatformType), "client_platform", 1, true),
					},
					-820803265, () => new GetServerUrlRequest(), null));
		}
		object IRecordAccessor.Get(int index) => index switch
		{
			0 => ClientVersion,
			1 => ClientPlatform,
			_ => null,
		};
		/// <summary>
		/// Only index 1 has a numeric form: the enum goes through int, and SetNumber reverses that
		/// cast. Any other index yields default.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			1 => (int)ClientPlatform,
			_ => default,
		};
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: ClientVersion = (string)value; break;
				case 1: ClientPlatform = (ClientPlatformType)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 1: ClientPlatform = (ClientPlatformType)(int)value; break;
			}
		}
	
		
	}
}

/*
 * Reads and writes ApplicationErrorMessageCode as its underlying int through the Shapes struct.
 * AsInt reinterprets the enum's storage as an int by reference, with no conversion or range check.
 */
using GeneratedCommon.Perf.Serialization;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Api
{
	public static partial class ApplicationErrorMessageCodeExtensions
	{
		private static ref int AsInt(this ref ApplicationErrorMessageCode x) {
			return ref Unsafe.As<ApplicationErrorMessageCode, int>(ref x);
		}

		public struct Shapes : SActivator<ApplicationErrorMessageCode>, SRead<ApplicationErrorMessageCode>, SWrite<ApplicationErrorMessageCode> {
			public ApplicationErrorMessageCode CreateInstance(int discriminator) => ApplicationErrorMessageCode.Any;
			public void Write(ref Formatter f, ref ApplicationErrorMessageCode x, Indexes i = default) => f.Write(x.AsInt());
			/// <summary>
			/// The cast value is assigned even when the read fails, and any int is accepted,
			/// including ones with no named member.
			/// </summary>
			public bool Read(ref Parser p, ref ApplicationErrorMessageCode x, Indexes i = default) { var ok = p.Read(out int u); x = (ApplicationErrorMessageCode)u; return ok; }
		}
	}

}

/*
 * Reads and writes ApplicationErrorType as a plain int through the Shapes struct. AsInt views the
 * enum's storage as an int by reference.
 */
using GeneratedCommon.Perf.Serialization;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Api
{
	public static partial class ApplicationErrorTypeExtensions
	{
		private static ref int AsInt(this ref ApplicationErrorType x) {
			return ref Unsafe.As<ApplicationErrorType, int>(ref x);
		}

		public struct Shapes : SActivator<ApplicationErrorType>, SRead<ApplicationErrorType>, SWrite<ApplicationErrorType> {
			/// <summary>
			/// default is 0, which has no named member because the enum starts at Logout = 1.
			/// </summary>
			public ApplicationErrorType CreateInstance(int discriminator) => default;
			public void Write(ref Formatter f, ref ApplicationErrorType x, Indexes i = default) => f.Write(x.AsInt());
			public bool Read(ref Parser p, ref ApplicationErrorType x, Indexes i = default) { var ok = p.Read(out int u); x = (ApplicationErrorType)u; return ok; }
		}
	}

}

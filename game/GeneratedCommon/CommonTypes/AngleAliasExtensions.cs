/*
 * Returns a float reference that aliases an AngleAlias in place, so writes through it change the
 * original.
 */
using System.Runtime.CompilerServices;
namespace GeneratedCommon.CommonTypes
{
	public static class AngleAliasExtensions
	{
		public static ref float ValueRef(ref this AngleAlias x) => ref Unsafe.As<AngleAlias, float>(ref x);
	}
}

/*
 * Flip flags that can be combined; the value 0 means no flip.
 */
using System;

namespace GeneratedCommon.Drama
{
	[Flags]
	public enum SpriteEffects
	{
		FlipHorizontally = 1,
		FlipVertically = 2,
	}
}

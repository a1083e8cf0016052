/*
 * Shortcut for a disposable that runs the given action when disposed.
 */
using System;

namespace TaskLibrary.Channels {
	internal class Disposable {
		public static SystemAsync.ActionDisposable Create(Action dispose) => new SystemAsync.ActionDisposable(dispose);
	}
}

using System;
using System.Threading;

namespace GeneratedCommon.ApplicationModel
{
	/// <summary>
	/// The program's sink for unhandled errors and its main SynchronizationContext. The program's
	/// start creates it and sets Current.
	/// </summary>
	public class Application
	{
		public static Application Current { get; set; }

		public SynchronizationContext SynchronizationContext { get; }

		private readonly Action<Exception> _onUnhandledException;

		/// <summary>
		/// Without a handler, reports are written to the console's error stream.
		/// </summary>
		public Application(SynchronizationContext synchronizationContext, Action<Exception> onUnhandledException = null)
		{
			SynchronizationContext = synchronizationContext;
			_onUnhandledException = onUnhandledException ?? (ex => Console.Error.WriteLine(ex));
		}

		public void ReportUnhandledException(Exception ex) => _onUnhandledException(ex);
	}
}

/*
 * Two subclasses of FirstToTaskObservable that each supply TryGetResult, which decides whether an
 * observed item is accepted and gives back either a result or an exception. The single-type form
 * accepts every item and passes it through unchanged. The delegate form accepts only items that
 * match the predicate and maps them through the selector.
 */
using System;
using System.Reactive.Linq;
using System.Threading;

namespace GeneratedCommon.Tasks
{
	public class FirstToTaskObservable<TResult> : FirstToTaskObservable<TResult, TResult>
	{
		public FirstToTaskObservable(IObservable<TResult> observable, CancellationToken ct = default, bool noThrowOnCancel = false)
			: base(observable, ct, noThrowOnCancel)
		{
		}

		protected override bool TryGetResult(TResult arg, out TResult result, out Exception exception)
		{
			result = arg;
			exception = null;
			return true;
		}
	}

	public class DelegateFirstToTaskObservable<TArg, TResult> : FirstToTaskObservable<TArg, TResult>
	{
		private readonly Func<TArg, bool> _predicate;
		private readonly Func<TArg, TResult> _selector;

		public DelegateFirstToTaskObservable(IObservable<TArg> observable, Func<TArg, bool> predicate, Func<TArg, TResult> selector, CancellationToken ct = default, bool noThrowOnCancel = false)
			: base(observable, ct, noThrowOnCancel)
		{
			_predicate = predicate ?? throw new NullReferenceException(nameof(predicate));
			_selector = selector ?? throw new NullReferenceException(nameof(selector));
		}

		protected override bool TryGetResult(TArg arg, out TResult result, out Exception exception)
		{
			if (_predicate(arg))
			{
				try
				{
					result = _selector(arg);
					exception = null;
				}
				catch (Exception ex)
				{
					result = default(TResult);
					exception = ex;
				}

				// A matched item whose selector throws still counts as accepted; the exception is
				// handed out in place of a result.
				return true;
			}
			else
			{
				exception = null;
				result = default(TResult);
				// False marks the item as not matching, with no result or exception.
				return false;
			}
		}
	}
}

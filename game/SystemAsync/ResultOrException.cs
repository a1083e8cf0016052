using System;

namespace SystemAsync
{
	/// <summary>
	/// 例外を投げる代わりに返す結果。（Exception が null なら成功）
	/// </summary>
	public readonly struct ResultOrException
	{
		public Exception Exception { get; }

		ResultOrException(Exception exception) => Exception = exception;

		public static ResultOrException FromException(Exception exception) => new ResultOrException(exception);
		public static ResultOrException GetResult() => default;
		public static ResultOrException<T> GetResult<T>(T result) => new ResultOrException<T>(result, null);
	}

	public readonly struct ResultOrException<T>
	{
		public T Result { get; }
		public Exception Exception { get; }

		internal ResultOrException(T result, Exception exception)
		{
			Result = result;
			Exception = exception;
		}

		public static ResultOrException<T> FromException(Exception exception) => new ResultOrException<T>(default, exception);
	}

	/// <summary>
	/// キャンセルを例外にせず返す結果。
	/// </summary>
	public readonly struct ResultOrCancel
	{
		public bool IsCanceled { get; }

		ResultOrCancel(bool isCanceled) => IsCanceled = isCanceled;

		public static ResultOrCancel Canceled => new ResultOrCancel(true);
		public static ResultOrCancel GetResult() => default;
		public static ResultOrCancel<T> GetResult<T>(T result) => new ResultOrCancel<T>(result, false);
	}

	public readonly struct ResultOrCancel<T>
	{
		public T Result { get; }
		public bool IsCanceled { get; }

		internal ResultOrCancel(T result, bool isCanceled)
		{
			Result = result;
			IsCanceled = isCanceled;
		}

		public static ResultOrCancel<T> Canceled => new ResultOrCancel<T>(default, true);
	}
}

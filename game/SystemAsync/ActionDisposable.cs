using System;

namespace SystemAsync
{
	/// <summary>
	/// デリゲートを使ったIDisposableの実装。（Dispose時に渡された関数が呼ばれる）
	/// </summary>
	public struct ActionDisposable : IDisposable
	{
		public bool IsNull => _dispose == null;
		private Action _dispose;

		public static readonly ActionDisposable Null = new ActionDisposable();

		public ActionDisposable(Action dispose)
		{
			_dispose = dispose;
		}

		public void Dispose() => _dispose();
	}
}

using System.Linq;
using System.Text.RegularExpressions;

namespace WelneLio.Common
{
	public static class StackTraceExtensions
	{
		/// <summary>
		/// スタックトレースを読みやすく整えます。async のステートマシン (&lt;Method&gt;d__N.MoveNext) を
		/// 元のメソッド名に戻し、ランタイム内部の行 (ExceptionDispatchInfo, TaskAwaiter) を除きます。null は空文字列になります。
		/// </summary>
		public static string Demystify(this string stackTrace)
		{
			if (stackTrace == null) return "";
			var lines = stackTrace.Replace("\r\n", "\n").Split('\n')
				.Where(l => !l.Contains("System.Runtime.ExceptionServices.ExceptionDispatchInfo") && !l.Contains("System.Runtime.CompilerServices.TaskAwaiter"))
				.Select(l => Regex.Replace(l, @"\.<(\w+)>d__\d+\.MoveNext\(\)", ".$1()"));
			return string.Join("\r\n", lines);
		}
	}
}

/*
 * Joins the text of an exception and of each inner exception, one per line. A null exception gives
 * an empty string.
 */
using System.Text;

namespace WelneLio.Common
{
    public static class ExceptionExtensions
    {
        public static string ToStringRecursive(this System.Exception exception)
        {
            var sb = new StringBuilder();
            for(var e = exception; e != null; e = e.InnerException)
            {
                sb.AppendLine(e.ToString());
            }
            return sb.ToString();
        }
    }
}

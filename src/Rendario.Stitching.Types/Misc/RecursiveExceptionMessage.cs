/*
 * Joins an exception's message with its inner exceptions' messages, each nested in parentheses,
 * down to a given depth.
 */
using System;
using System.Linq;
using System.Text;

namespace Rendario.Stitching.Types
{
    public class RecursiveExceptionMessage
    {
        public static string BuildMessage(Exception ex, int recursionDepth)
        {
            return BuildMessage(ex, 0, recursionDepth);
        }

        private static string BuildMessage(Exception ex, int level, int maxLevels)
        {
            var sb = new StringBuilder();
            sb.Append(ex.Message);
            // Example: A with inner B with inner C gives "A(B)" at depth 1 and "A" at depth 0.
            if (ex.InnerException != null && level < maxLevels)
            {
                sb.Append("(");
                sb.Append(BuildMessage(ex.InnerException, level + 1, maxLevels));
                sb.Append(")");
            }
            return sb.ToString();
        }
    }
}

using System.Net;
using System.Text.RegularExpressions;

namespace Clarity.Helpers
{
    public static class HtmlHelper
    {
        /// <summary>
        /// Removes the tags, keeping line breaks and the ends of blocks as new lines, and decodes the
        /// entities.
        /// </summary>
        public static string ConvertHtmlToPlainText(string html)
        {
            var text = Regex.Replace(html, @"<br\s*/?>|</(p|div|li|h\d)>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);

            return WebUtility.HtmlDecode(text).Trim();
        }
    }
}

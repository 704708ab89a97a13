using System.Text.RegularExpressions;

namespace TelraRen
{
    public class TitlesHandler
    {
        /// <summary>
        /// The greedy group keeps everything before the last " - ", so "a - b - Notepad" gives "a -
        /// b".
        /// </summary>
        private string commonTemplate = @"(.*)\s+-\s.*";
        /// <summary>
        /// Tried first and case-insensitive, so "Doc - microsoft word" gives "Doc".
        /// </summary>
        private string[] whitelist = new string[]{
                @"(.*) - Evernote\s*.*",
                @"(.*) - Microsoft\s*.*",
                @"(.*) - Adobe\s*.*",
                @"(.*) - Mozilla\s*.*",
                @"(.*) - Windows\s*.*"
            };

        public string handleTitle(string title)
        {
            string tempTitle = checkInWhitelist(title);
            // Empty also results when a whitelist group captures nothing, as for " - Windows",
            // which then goes to the common template.
            if (tempTitle == string.Empty)
            {
                Match match = Regex.Match(title, commonTemplate);
                if (match.Length > 0)
                {
                    return match.Groups[1].ToString();
                }
                else
                {
                    return title;
                }
            }
            else
            {
                return tempTitle;
            }
        }

        private string checkInWhitelist(string title)
        {
            for (int i = 0; i < whitelist.Length; i++)
            {
                Match match = Regex.Match(title, whitelist[i], RegexOptions.IgnoreCase);
                if (match.Length > 0)
                {
                    return match.Groups[1].ToString();
                }
            }
            return string.Empty;
        }
    }
}

using System;
using System.Collections.Generic;
using RtfPipe;

namespace Qualemex.Rtf.Itenso
{
    /// <summary>
    /// Converts an item body from RTF to HTML through RtfPipe.
    /// </summary>
    public static class RtfToHtmlParser
    {
        /// <summary>
        /// Returns the body as HTML, or null when it is not RTF. Pictures stay in the HTML as data
        /// URIs (RtfPipe turns metafiles into PNG). extendedText gets one name per picture, in
        /// document order: string.Format(pattern, number from 1, extension such as ".png").
        /// </summary>
        public static string Parse(string rtf, string pattern, out string[] extendedText)
        {
            extendedText = new string[0];
            if (rtf == null || !rtf.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal))
                return null;

            var pictureNames = new List<string>();
            var settings = new RtfHtmlSettings();
            var toDataUri = settings.ImageUriGetter;
            settings.ImageUriGetter = picture =>
            {
                // "data:image/x-pict;base64,..." names the extension ".pict".
                var uri = toDataUri(picture);
                var subtype = uri.Substring(uri.IndexOf('/') + 1, uri.IndexOf(';') - uri.IndexOf('/') - 1);
                pictureNames.Add(string.Format(pattern, pictureNames.Count + 1, "." + subtype.Replace("x-", "")));
                return uri;
            };

            var html = global::RtfPipe.Rtf.ToHtml(rtf, settings);
            extendedText = pictureNames.ToArray();
            return html;
        }
    }
}

/*
 * Reads and writes a simple key=value properties format as a string dictionary. Load replaces the
 * whole content and undoes the \r and \n escapes that Store writes, so a value with line breaks
 * survives a round trip. LoadRESX adds the name and value of each data element of a resource XML
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Resources;
using System.Xml;
using System.ComponentModel.Design;

namespace TelraRen
{
    public class Properties : Dictionary<string, string>
    {
        public void Load(string propertiesPath)
        {
            Clear();

            // Next, a backslash at the end of a line, with spaces or tabs allowed after it, joins
            // the following line onto it; only CRLF line ends count for this.
            string encodedText = File.ReadAllText(propertiesPath);
            
            //fix the \\\r\n problems
            //fix the beginning with \r\n problem
            encodedText = Regex.Replace(encodedText, @"\\[ \t]*\r\n", "");
            // Leading spaces, tabs and blank lines are removed from every line, so indented
            // entries still match the parser below.
            encodedText = Regex.Replace(encodedText, "^[ \t\r\n]+", "", RegexOptions.Multiline);

            // The key runs up to the first '=', ':' or space, and lines starting with '#' or '!'
            // are skipped; a later duplicate key overwrites an earlier one.
            Regex entryParser =
                    new Regex(@"^(?<KEY>([^#!][^=: ]*))[=: ](?<VALUE>([^\r\n]*))",
                        RegexOptions.Multiline);

            MatchCollection matches = entryParser.Matches(encodedText);

            foreach (Match TheMatch in matches)
            {
                if (TheMatch.Success)
                {
                    this[TheMatch.Groups["KEY"].Value] =
                        TheMatch.Groups["VALUE"].Value.Replace("\\n", "\n").Replace("\\r", "\r").Trim();
                }
            }
        }

        public void Store(string propertiesPath)
        {
            TextWriter ts = new StreamWriter(propertiesPath);

            ts.WriteLine("#Created by Qualemex properties parser");

            string writeStr;
            foreach (string key in Keys)
            {
                // Empty and null values are left out, so after Load they come back as missing
                // keys.
                if (!string.IsNullOrEmpty(this[key]))
                {
                    writeStr = key + "=" + this[key].Replace("\r", "\\r").Replace("\n", "\\n");
                    ts.WriteLine(writeStr);
                }
            }
            ts.Close();
        }

        public void LoadRESX(string resxPath)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(File.ReadAllText(resxPath));
            string writeStr;
            foreach (XmlNode node in xDoc.SelectNodes("/root/data"))
            {
                writeStr = node.SelectSingleNode("value").InnerText;
                // Add throws on a name already present, including keys left from an earlier load,
                // since nothing is cleared first.
                this.Add(node.Attributes["name"].InnerText, writeStr);
            }
        }
    }
}
